/*
 * Fills an icon sprite and a count label for one reward item. Every public overload sets the
 * sprite, through SetIcon or a built name, and then calls SetNum.
 */
using UnityEngine;

/// <summary>
/// プレゼント・報酬のアイテムアイコン: アイテム種別のアイコンと個数 (1 個以上のとき) を出す。
/// </summary>
public class PresentIconBase : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>アイテムのアイコン</summary>
	public UISprite iconSprite;
	/// <summary>個数</summary>
	public UILabel numLabel;

	/// <summary>アイテムを個数と共に出す</summary>
	public void EditItemData(IPresentItemData _itemData)
	{
		SetIcon(_itemData.ItemType, _itemData.SeqId);
		SetNum(_itemData.Num);
	}

	/// <summary>アイテムを個数無しで出す</summary>
	public void EditItemDataExceptNum(IPresentItemData _itemData)
	{
		SetIcon(_itemData.ItemType, _itemData.SeqId);
		SetNum(0);
	}

	/// <summary>種別だけで出す (ID を持たないアイテム)</summary>
	public void EditItemData(GameConfig.PresentItemType _itemType)
	{
		// Wraps the type in a PresentItemData with 0 as the second argument. It then shows it
		// through the IPresentItemData overload, count included.
		EditItemData(new PresentItemData(_itemType, 0));
	}

	/// <summary>リーグのランキング枠を出す</summary>
	public void EditItemData(uint _frameId)
	{
		iconSprite.spriteName = string.Format("icon_league_frame_{0}", _frameId);
		SetNum(0);
	}

	void SetIcon(GameConfig.PresentItemType _itemType, uint _seqId)
	{
		iconSprite.spriteName = GameConfig.GetPointItemIconName(_itemType, _seqId);
	}

	/// <summary>1 個以上なら「×個数」を出す</summary>
	void SetNum(uint _num)
	{
		numLabel.gameObject.SetActive(_num > 0);
		// A count of 0 hides and empties the label. Otherwise the text is the common_name_463
		// language string followed by the number.
		numLabel.text = _num > 0 ? string.Format("{0}{1}", ed.GetLanguageData("common_name_463"), _num) : string.Empty;
	}
}
