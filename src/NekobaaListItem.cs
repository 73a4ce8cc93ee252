/*
 * Fills one shop row from a product. The row shows a unit icon when the reward is a character with
 * at least one ID, otherwise an item icon, along with the name, the price and the payment icon. In
 * the confirm view the buy button is hidden. Otherwise a click stores the product's shop ID on the
 * parent page manager and moves to its confirm page.
 */
using UnityEngine;

/// <summary>
/// にゃこばの商品1つの表示: アイコン・名前・値段と購入ボタン (購入確認の中では購入ボタンを隠す)
/// </summary>
public class NekobaaListItem : LanguageUtil
{
	public GameObject unitIconPrefab;
	public GameObject unitIconTexturePrefab;
	public GameObject presentItemIconPrefab;
	public Transform iconAnchor;
	public UILabel itemName;
	public UILabel priceLabel;			// 払う数
	public UISprite priceIcon;			// 払うポイントのアイコン
	public GameObject buyButton;

	UnitIconBase unitIconBase;
	PresentIconBase presentItemIconBase;
	InfiniteScrollNekobaaListItem.Product product;

	public void Awake()
	{
		// Both icon kinds are created once here under the same anchor, and SetData only switches
		// which one shows.
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, iconAnchor);
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
		presentItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemIconPrefab, iconAnchor);
	}

	public void SetData(InfiniteScrollNekobaaListItem.Product _product, bool _isConfirm)
	{
		product = _product;
		Net.ItemPackageData getItem = _product.getItemData;
		bool isUnit = getItem.type == (uint)GameConfig.PresentItemType.Charactor && getItem.chara_id != null && getItem.chara_id.Length > 0;
		unitIconBase.gameObject.SetActive(isUnit);
		presentItemIconBase.gameObject.SetActive(!isUnit);
		if (isUnit)
		{
			var charaData = new Net.CharaData();
			charaData.chara_id = getItem.chara_id[0];
			// Only the first character ID is shown, and a missing level defaults to 1.
			charaData.chara_level = getItem.chara_level != null && getItem.chara_level.Length > 0 ? getItem.chara_level[0] : 1;
			unitIconBase.EditUnitData(charaData);
			itemName.text = ed.GetLanguageData(ed.GetUnit(charaData.chara_id).langId);
		}
		else
		{
			presentItemIconBase.EditItemData(getItem);
			itemName.text = ed.GetItemLanguage(getItem.type, getItem.id);
		}

		GameConfig.PresentItemType consumeItem = (GameConfig.PresentItemType)_product.consumeItemData.type;
		// The price is practicalNum, and the icon comes from the consume item's type and ID.
		priceLabel.text = _product.practicalNum.ToString();
		priceIcon.spriteName = GameConfig.GetPointItemIconName(consumeItem, _product.consumeItemData.id);
		buyButton.SetActive(!_isConfirm);
	}

	/// <summary>購入ボタン: この商品を選んで購入確認へ</summary>
	public void OnClickBuy()
	{
		NekobaaPageManager nbpm = GetComponentInParent<NekobaaPageManager>();
		// Does nothing before SetData or when the row is not under a NekobaaPageManager.
		if (product == null || nbpm == null)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume, false);
		nbpm.selectShopItemId = product.shopId;
		nbpm.sm.TransitTo(nbpm.confirmPage);
	}
}
