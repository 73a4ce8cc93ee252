/*
 * Shows one icon per running campaign, indexed by campaign value, and hides the whole item when
 * none are running.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 開催中のキャンペーンの印: キャンペーンの種類 (値) ごとに印を持ち、開催中のものだけ出す。1 つも無ければ全体を隠す
/// </summary>
public class CampaignItemController : MonoBehaviour
{
	/// <summary>種類の値ごとの印 (添字が種類の値)</summary>
	public GameObject[] campaignIcons = new GameObject[0];

	public void SetCampaigns(List<int> _campaignTypes)
	{
		for (int i = 0; i < campaignIcons.Length; i++)
		{
			// A value with no icon slot is ignored, but it still keeps the item shown.
			campaignIcons[i].SetActive(_campaignTypes.Contains(i));
		}
		gameObject.SetActive(_campaignTypes.Count > 0);
	}
}
