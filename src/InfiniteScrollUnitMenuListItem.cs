/// <summary>
/// ユニットメニューの1行: 項目名とアイコンを出し、押されたらその画面へ移る
/// </summary>
public class InfiniteScrollUnitMenuListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>メニュー1項目分</summary>
	[System.Serializable]
	public class UnitMenu : CommonListItemDataBase
	{
		public MenuListItemData menuData;

		/// <summary>
		/// The row data holds the menu item as given; the list position goes to the base.
		/// </summary>
		public UnitMenu(int _listNo, MenuListItemData _menuData) : base(_listNo)
		{
			menuData = _menuData;
		}
	}

	public UILabel label;
	public UISprite icon;

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		MenuListItemData menuData = ((UnitMenu)_itemData).menuData;
		// The label gets the language text for langId, and the icon switches to the sprite named
		// iconName.
		label.text = ed.GetLanguageData(menuData.langId);
		icon.spriteName = menuData.iconName;
	}

	/// <summary>
	/// menuId (PlayerParamInfo の項目): 0 チーム編成, 1 強化合成, 2 進化, 3 限界突破, 4 売却, 5 ユニット一覧, 6 図鑑, 7 素材
	/// </summary>
	void OnClick()
	{
		// The select sound plays on every press, even when the menuId matches no case below.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		SceneManager sm = SingleObject<SceneManager>.instance;
		// Ids outside 0 to 7 fall through with no scene change; only id 0 leads to the location
		// scene, and every other id leads to the unit scene with its own mode.
		switch (((UnitMenu)itemData).menuData.menuId)
		{
		case 0: sm.LoadScene(SceneList.SceneLocation, TransitMode.Location_Top); break;
		case 1: sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect); break;
		case 2: sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_EvolveSelect); break;
		case 3: sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_ExceedLimitSelect); break;
		case 4: sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_SellAddMulti); break;
		case 5: sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_Top); break;
		case 6: sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_Album_Top); break;
		case 7: sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_Material); break;
		}
	}
}
