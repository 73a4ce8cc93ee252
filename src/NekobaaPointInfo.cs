/*
 * Shows how many of the chosen currency the player holds, and drives the attribute filter buttons
 * of the shop list. SetConsumePoint stores the item type and limited coin id, and UpdateValue
 * reads the capped count and icon from them, so UpdateValue only shows the right currency after
 * SetConsumePoint has run. InitAttributeButtons adopts the caller's flag array by reference. Each
 * toggle in OnClickAttribute writes straight into that array, and the parent NekobaaPageManager
 * then refilters its list.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// にゃこばで払うポイントの所持数と、商品 (ユニット) の属性の絞り込みボタン
/// </summary>
public class NekobaaPointInfo : LanguageUtil
{
	public UILabel pointLabel;
	public UISprite pointIcon;
	public CommonButtonSetting[] attributeButtons;	// 属性の順 (属性1から)

	/// <summary>属性ごとに表示するか (属性 - 1 の番号)</summary>
	[System.NonSerialized]
	public bool[] isEnableAttributes = Enumerable.Repeat(true, GameConfig.UNIT_ATTRIBUTE_MAX).ToArray();

	GameConfig.PresentItemType consumeItem;
	uint limitedId;

	/// <summary>払うポイントを決めて所持数を出す (限定コインは _limited の物)</summary>
	public void SetConsumePoint(GameConfig.PresentItemType _consumeItem, NekobaaPageManager.LimitedCoinData _limited)
	{
		consumeItem = _consumeItem;
		// A null limited coin gives id 0, and the count and icon lookups take that id together
		// with the item type.
		limitedId = _limited != null ? _limited.id : 0;
		UpdateValue();
	}

	/// <summary>所持数を出し直す</summary>
	public void UpdateValue()
	{
		pointLabel.text = ed.getPlayerConsumePointMaxCap(consumeItem, limitedId).ToString();
		pointIcon.spriteName = GameConfig.GetPointItemIconName(consumeItem, limitedId);
	}

	/// <summary>
	/// 絞り込みの状態 (保存されている配列をそのまま使う) をボタンに出し、押されたら切り替えてリストを絞り直す
	/// </summary>
	public void InitAttributeButtons(bool[] _isEnableAttributes)
	{
		// The same array is kept, not copied, so the caller sees every toggle; it needs at least
		// as many entries as there are buttons, since both are indexed by i.
		isEnableAttributes = _isEnableAttributes;
		for (int i = 0; i < attributeButtons.Length; i++)
		{
			// A per-iteration copy, so each click lambda keeps its own button index rather than
			// the final value of i.
			int index = i;
			UIButton button = attributeButtons[i].GetComponent<UIButton>();
			if (button == null)
			{
				button = attributeButtons[i].gameObject.AddComponent<UIButton>();
			}
			EventDelegate.Set(button.onClick, () => OnClickAttribute(index));
			UpdateAttributeButton(i);
		}
	}

	void OnClickAttribute(int _index)
	{
		NekobaaPageManager nbpm = GetComponentInParent<NekobaaPageManager>();
		// Clicks are dropped while the parent is rebuilding its list, so a flag is not flipped
		// during a rebuild.
		if (nbpm != null && nbpm.isUpdatingList)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume, false);
		isEnableAttributes[_index] = !isEnableAttributes[_index];
		UpdateAttributeButton(_index);
		if (nbpm != null)
		{
			nbpm.ApplyScrollListFilter();
		}
	}

	void UpdateAttributeButton(int _index)
	{
		// The second argument repeats the on or off state that picks the button type.
		attributeButtons[_index].SetButtonType(isEnableAttributes[_index] ? CommonButtonSetting.ButtonType.MENU_ON : CommonButtonSetting.ButtonType.MENU_OFF, isEnableAttributes[_index]);
	}
}
