/*
 * Holds one tab's product list and its point displays, and activeInfoObject picks the display now
 * shown.
 */
using UnityEngine;

/// <summary>
/// にゃこばの1タブ分の中身: 商品リストと、払うポイントの所持数 (タブごと、限定コインは共通の1つ)
/// </summary>
public class NekobaaShopContents : MonoBehaviour
{
	public InfiniteScrollNekobaaList scrollList;
	public NekobaaPointInfo[] pointInfos;		// 通常タブのポイント (タブの番号順)
	public NekobaaPointInfo pointInfoLimited;	// 限定コインのポイント

	[System.NonSerialized]
	public NekobaaPageManager nbpm;

	/// <summary>表示中のポイント (無ければ null)</summary>
	public NekobaaPointInfo activeInfoObject
	{
		get
		{
			// The limited coin display is checked first, so it wins even when a normal one is also
			// active; otherwise the first active normal one is returned.
			if (pointInfoLimited != null && pointInfoLimited.gameObject.activeSelf)
			{
				return pointInfoLimited;
			}
			foreach (NekobaaPointInfo info in pointInfos)
			{
				if (info.gameObject.activeSelf)
				{
					return info;
				}
			}
			return null;
		}
	}
}
