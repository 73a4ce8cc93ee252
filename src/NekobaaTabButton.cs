/*
 * A header tab that shows a label and a badge and forwards clicks to the action set by the last
 * SetState.
 */
using UnityEngine;

/// <summary>
/// にゃこばの見出しのタブ: ショップ (ポイント) の名前と、まだ見ていない商品があることを知らせるバッジ
/// </summary>
public class NekobaaTabButton : MonoBehaviour
{
	public CommonButtonSetting buttonSetting;
	public GameObject badgeObject;

	System.Action onClick;

	public void SetState(string _label, System.Action _onClick, bool _isBadge)
	{
		buttonSetting.SetLabelText(_label);
		onClick = _onClick;
		badgeObject.SetActive(_isBadge);
	}

	void OnClick()
	{
		// Before SetState runs no action is stored, so a click then does nothing.
		if (onClick != null)
		{
			onClick();
		}
	}
}
