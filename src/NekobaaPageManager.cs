/*
 * Runs a Unity scene of point shops where the player spends one of several coin currencies on
 * products. Start waits for common setup, registers the header, limited header, buy-confirm and
 * two contents pages, and builds the page table that applies. That table is either the fixed table
 * of three shops or one entry per limited coin, capped at four. Two contents slots, Main and Sub,
 * alternate on each tab tap: the new tab's PageInfoData goes into the idle slot, so the leaving
 * and entering pages each keep their own data. Buying, list refreshes and attribute-filter saving
 * all act on the slot picked by nowKind, through dataNowNekobaaContents.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Awake binds the manager to its scene, and Update stays idle until the opening fade has finished.
/// </summary>
public class NekobaaPageManager : ManagerPageBase
{
	/// <summary>
	/// Values index dataPageNekobaaShopContents and name the two slots that OnClickPageTab
	/// alternates between.
	/// </summary>
	public enum ContentsKind : int
	{
		Main = 0,
		Sub,
	}

	/// <summary>
	/// Holds one limited coin's id, display name and the player's held count, as filled by
	/// GetLimitedCoinData; Start adds a placeholder with id 0 and an empty name when none exist.
	/// </summary>
	public class LimitedCoinData
	{
		public LimitedCoinData(uint _id, string _name, uint _num)
		{
			id = _id;
			name = _name;
			num = _num;
		}

		public uint id { get; private set; }
		public string name { get; private set; }
		public uint num { get; private set; }
	}

	/// <summary>
	/// Ties a shop top page to its confirm page, the currency it consumes and the shop type derived
	/// from that currency.
	/// </summary>
	public class PageInfoData
	{
		public TransitMode shopPage;
		public TransitMode confirmPage;
		public GameConfig.JewelShopType shopType;
		public GameConfig.PresentItemType consumeItem;
		public LimitedCoinData limitedInfo;

		public PageInfoData(TransitMode shop, TransitMode confirm, GameConfig.PresentItemType consume, LimitedCoinData limited = null)
		{
			shopPage = shop;
			confirmPage = confirm;
			consumeItem = consume;

			// Gem maps to Nekobaa, Gem_Rare to Trial, Gem_Special to League and Gem_Limited to
			// Limited; any other item type leaves shopType at its default value.
			switch (consumeItem)
			{
				case GameConfig.PresentItemType.Gem: shopType = GameConfig.JewelShopType.Nekobaa; break;
				case GameConfig.PresentItemType.Gem_Rare: shopType = GameConfig.JewelShopType.Trial; break;
				case GameConfig.PresentItemType.Gem_Special: shopType = GameConfig.JewelShopType.League; break;
				case GameConfig.PresentItemType.Gem_Limited: shopType = GameConfig.JewelShopType.Limited; break;
			}
			limitedInfo = limited;
		}

		/// <summary>
		/// Returns 0 when no limited info is attached, which is the case for every entry in
		/// pageInfoDataTable.
		/// </summary>
		public uint gemLimitedId { get { return (uint)(limitedInfo != null ? limitedInfo.id : 0); } }
	}

	/// <summary>
	/// Stays null unless Start ran on a limited page; the limited header checks for null before
	/// searching it.
	/// </summary>
	public PageInfoData[] limitedPageInfoDataTable = null;
	/// <summary>
	/// The order of this table sets the order of the non-limited tabs and also indexes the contents
	/// page's pointInfos.
	/// </summary>
	public readonly PageInfoData[] pageInfoDataTable = new PageInfoData[] {
		new PageInfoData(TransitMode.Shop_NekobaaTop, TransitMode.Shop_NekobaaBuyConfirm, GameConfig.PresentItemType.Gem),
		new PageInfoData(TransitMode.Shop_TrialCoinTop, TransitMode.Shop_TrialCoinBuyConfirm, GameConfig.PresentItemType.Gem_Rare),
		new PageInfoData(TransitMode.Shop_LeagueCoinTop, TransitMode.Shop_LeagueCoinBuyConfirm, GameConfig.PresentItemType.Gem_Special),
	};

	/// <summary>
	/// Entry i is the shop page for limitedCoinInfo[i], so at most four limited coins get a page.
	/// </summary>
	public readonly TransitMode[] limitedShopPages = new TransitMode[] {
		TransitMode.Shop_LimitedCoinFirst,
		TransitMode.Shop_LimitedCoinSecond,
		TransitMode.Shop_LimitedCoinThird,
		TransitMode.Shop_LimitedCoinFourth
	};
	public List<LimitedCoinData> limitedCoinInfo = new List<LimitedCoinData>();

	/// <summary>
	/// Set by whichever header's Start matches a shop top page; both buy-confirm handlers return to
	/// shopTopPage.
	/// </summary>
	[HideInInspector] public TransitMode shopTopPage;
	[HideInInspector] public TransitMode confirmPage;
	/// <summary>
	/// Matched against shopId in the current slot's product list by the confirm page and by
	/// OnClickBuyConfirmOk.
	/// </summary>
	[HideInInspector] public uint selectShopItemId;

	/// <summary>
	/// True from the start of DelayUpdateList until one frame after the list has been rebuilt.
	/// </summary>
	public bool isUpdatingList { get; private set; }
	public ContentsKind nowKind { get; private set; }
	/// <summary>
	/// Compares the numeric destination code with a fixed threshold; it is read on each access, so
	/// it follows ed.transitParam.to as that changes.
	/// </summary>
	public bool isLimitedShopPage { get { return (int)ed.transitParam.to >= 2323; } }
	/// <summary>
	/// Counts the tabs of whichever header matches the current destination.
	/// </summary>
	public int tabButtonNumber { get { return (isLimitedShopPage ? dataPageNekobaaHeaderLimited.tabButtons.Count : dataPageNekobaaHeader.tabButtons.Count); } }

	public Transform rootPageNekobaaHeader;
	public Transform rootPageNekobaaHeaderLimited;
	public Transform rootPageNekobaaBuyConfirm;
	public Transform rootPageNekobaaContentsMain;
	public Transform rootPageNekobaaContentsSub;

	public DataPageNekobaaBuyConfirm dataPageNekobaaBuyConfirm;
	public DataPageNekobaaHeader dataPageNekobaaHeader;
	public DataPageNekobaaHeader dataPageNekobaaHeaderLimited;
	public DataPageNekobaaShopContents[] dataPageNekobaaShopContents;

	/// <summary>
	/// The tables must be built here before the page transit in the fade callback, because every
	/// page's Start reads them.
	/// </summary>
	public IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}

		pages.AddPage(new PageNekobaaHeader(this, rootPageNekobaaHeader));
		pages.AddPage(new PageNekobaaHeaderLimited(this, rootPageNekobaaHeaderLimited));
		pages.AddPage(new PageNekobaaBuyConfirm(this, rootPageNekobaaBuyConfirm));
		pages.AddPage(new PageNekobaaShopContents(this, rootPageNekobaaContentsMain, ContentsKind.Main));
		pages.AddPage(new PageNekobaaShopContents(this, rootPageNekobaaContentsSub, ContentsKind.Sub));

		limitedCoinInfo = GetLimitedCoinData();
		PageInfoData[] pageInfos = null;
		if (isLimitedShopPage)
		{
			// With no open limited coin, a placeholder keeps the table at one entry so that
			// pageInfos[0] below exists.
			if (limitedCoinInfo.Count < 1)
			{
				limitedCoinInfo.Add(new LimitedCoinData(0, string.Empty, 0));
			}

			// For example, six coins give RemoveRange(4, 2), which leaves four coins to match the
			// four limited pages.
			if (limitedCoinInfo.Count > limitedShopPages.Length)
			{
				limitedCoinInfo.RemoveRange(limitedShopPages.Length, limitedCoinInfo.Count - limitedShopPages.Length);
			}
			limitedPageInfoDataTable = new PageInfoData[limitedCoinInfo.Count];
			for (int i = 0; i < limitedPageInfoDataTable.Length; ++i)
			{
				limitedPageInfoDataTable[i] = new PageInfoData(
					limitedShopPages[i],
					TransitMode.Shop_LimitedCoinConfirm,
					GameConfig.PresentItemType.Gem_Limited,
					limitedCoinInfo[i]
				);
			}
			pageInfos = limitedPageInfoDataTable;
		}
		else
		{
			pageInfos = pageInfoDataTable;
		}

		nowKind = ContentsKind.Main;
		// The Main slot first takes entry 0; the loop then overrides it with any entry whose shop
		// or confirm page matches the destination, and the last match wins.
		dataPageNekobaaShopContents[(int)nowKind].pageInfoData = pageInfos[0];

		TransitMode nowPage = (TransitMode)(int)ed.transitParam.to;
		for (int i = 0; i < pageInfos.Length; ++i)
		{
			if (nowPage == pageInfos[i].shopPage || nowPage == pageInfos[i].confirmPage)
			{
				dataPageNekobaaShopContents[(int)nowKind].pageInfoData = pageInfos[i];
			}
		}

		// isReady is set only inside the fade callback, so Update skips page updates until the
		// start page has been chosen.
		isUpdatingList = false;
		cm.ConnectClose();
		cm.SceneFadeOut(() =>
		{
			// CheckStartTransitMode gets Shop_NekobaaTop together with the incoming transit
			// parameters to choose the first page.
			TransitPage(CheckStartTransitMode(TransitMode.Shop_NekobaaTop, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// Repeats Start's closing fade and page transit only when common setup has already finished;
	/// it rebuilds neither pages nor tables.
	/// </summary>
	void OnEnable()
	{
		if (SceneManager.isInitializeCommon)
		{
			cm.ConnectClose();
			cm.SceneFadeOut(() =>
			{
				TransitPage(CheckStartTransitMode(TransitMode.Shop_NekobaaTop, ed.transitParam));
				isReady = true;
			});
		}
	}

	public override void Awake()
	{
		base.Awake();
		// Binds this manager to SceneNekobaa before any Start runs.
		SetParam(SceneList.SceneNekobaa);
	}

	protected override void Update()
	{
		if (!isReady) return;
		base.Update();
	}

	/// <summary>
	/// All three branches move to shopTopPage at once, without waiting for a server reply. When the
	/// product isn't found, the shortage check is skipped and the purchase request is still sent.
	/// </summary>
	public void OnClickBuyConfirmOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// 払うポイントが値段に足りなければ送らずに知らせる
		InfiniteScrollNekobaaListItem.Product product = dataNowNekobaaContents.pageContents.scrollList.products.Find(p => p.shopId == selectShopItemId);
		// Example: if the player's capped point count is 40 and practicalNum is 50, only the
		// shortage dialog opens and nothing is sent.
		if (product != null && ed.getPlayerConsumePointMaxCap((GameConfig.PresentItemType)product.consumeItemData.type, product.consumeItemData.id) < product.practicalNum)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NekobaaPointShortage, closeDialog => closeDialog());
		}
		else if (dataNowNekobaaContents.pageInfoData.shopType != GameConfig.JewelShopType.Limited)
		{
			ed.nm.JewelShop(selectShopItemId, (res) =>
			{
				ConfirmBuyResponse(res);
			});
		}
		else
		{
			ed.nm.JewelShopLimited(selectShopItemId, (res) =>
			{
				ConfirmBuyResponse(res);
			});
		}

		sm.TransitTo(shopTopPage);
	}

	/// <summary>
	/// On success the list is refreshed when the success dialog closes; on any other status it is
	/// refreshed at once. Both use the current slot's attribute flags.
	/// </summary>
	private void ConfirmBuyResponse(Net.CommonData res)
	{
		uint shopType = (uint)dataNowNekobaaContents.pageInfoData.shopType;
		// The limited info id is used only when the numeric shop type equals this constant;
		// otherwise it is 0.
		uint limitedGemId = (uint)(shopType == 999u ? dataNowNekobaaContents.pageInfoData.limitedInfo.id : 0);
		if (NetworkManager.IsJewelShopResponseOk((StatusCode)res.status_code))
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NekobaaBuySuccess, closeDialog =>
			{
				closeDialog();
				// The info object is null-checked before its values are refreshed.
				var infoObj = dataNowNekobaaContents.pageContents.activeInfoObject;
				if (infoObj != null)
				{
					infoObj.UpdateValue();
				}
				dataNowNekobaaContents.pageContents.scrollList.UpdateListItem(shopType, limitedGemId, dataNowNekobaaContents.pageContents.activeInfoObject.isEnableAttributes);
			});
		}
		else
		{
			dataNowNekobaaContents.pageContents.scrollList.UpdateListItem(shopType, limitedGemId, dataNowNekobaaContents.pageContents.activeInfoObject.isEnableAttributes);
		}
	}

	/// <summary>
	/// Turns off the system collider that PageNekobaaBuyConfirm.Start turned on, then goes back to
	/// the shop top.
	/// </summary>
	public void OnClickBuyConfirmCancel()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		sm.TransitTo(shopTopPage);
	}

	public void OnClickPageTab(PageInfoData info)
	{
		// Tapping the tab of the page already shown does nothing, so no sound plays and no slot
		// flips.
		if ((uint)info.shopPage == ed.transitParam.to) return;

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// The filter is saved before the flip so that the slot being left stores its current
		// attribute flags.
		SaveAttributeFilter();
		// Sub follows Main and Main follows Sub; the tapped tab's info is written into the slot
		// that isn't on screen.
		nowKind = nowKind != ContentsKind.Main ? ContentsKind.Main : ContentsKind.Sub;
		dataPageNekobaaShopContents[(int)nowKind].pageInfoData = info;
		sm.TransitTo(info.shopPage);
	}

	// 現在リミテッド期間中で商品が存在するものを取得
	public List<LimitedCoinData> GetLimitedCoinData()
	{
		List<LimitedCoinData> result = new List<LimitedCoinData>();

		var list = nm.GetNekobaaProductLimitedCount();
		foreach (var open in nm.startUpData.m_jewel_limited_open.Values)
		{
			var gemId = open.jewel_limited_id;
			if (!list.ContainsKey((ushort)gemId) || list[(ushort)gemId] == 0)
			{
				continue;
			}

			var name = ed.GetGemLimitedName(gemId);
			uint gemNum = 0;
			foreach (var data in ed.userInfo.playerData.u_jewel_limited.Values)
			{
				if (data.jewel_limited_id == open.jewel_limited_id)
				{
					gemNum = data.num;
				}
			}

			result.Add(new LimitedCoinData(gemId, name, gemNum));
		}

		return result;
	}

	/// <summary>
	/// Copies each of the UNIT_ATTRIBUTE_MAX flags that differs and saves user data only if at
	/// least one changed. It returns early when the slot has no contents object, and does nothing
	/// when the info object lacks attribute buttons.
	/// </summary>
	public void SaveAttributeFilter()
	{
		var dataPageContents = dataPageNekobaaShopContents[(int)nowKind];
		if (dataPageContents.pageContents == null) return;

		bool isSave = false;
		var infoObj = dataPageContents.pageContents.activeInfoObject;
		if (infoObj != null && infoObj.attributeButtons.Length > 0)
		{
			for (int i = 0; i < GameConfig.UNIT_ATTRIBUTE_MAX; ++i)
			{
				if (dataPageContents.attributeFilter[i] != infoObj.isEnableAttributes[i])
				{
					dataPageContents.attributeFilter[i] = infoObj.isEnableAttributes[i];
					isSave = true;
				}
			}
		}

		if (isSave)
		{
			ed.userInfo.Save();
		}
	}

	public void ApplyScrollListFilter()
	{
		// The coroutine runs on this manager, so it keeps going while pages change.
		StartCoroutine(DelayUpdateList());
	}

	/// <summary>
	/// Waits one frame and then rebuilds the list from the shop type, the limited id and the active
	/// info object's flags. It turns the scroll panel off when no item remains and waits one more
	/// frame before clearing isUpdatingList.
	/// </summary>
	private IEnumerator DelayUpdateList()
	{
		dataNowNekobaaContents.pageContents.scrollList.scrollPanel.enabled = true;
		isUpdatingList = true;

		yield return null;
		uint shopType = (uint)dataNowNekobaaContents.pageInfoData.shopType;
		uint limitedGemId = dataNowNekobaaContents.pageInfoData.gemLimitedId;
		bool isExistItem = dataNowNekobaaContents.pageContents.scrollList.UpdateListItem(shopType, limitedGemId, dataNowNekobaaContents.pageContents.activeInfoObject.isEnableAttributes);
		if (!isExistItem)
		{
			dataNowNekobaaContents.pageContents.scrollList.scrollPanel.enabled = false;
		}

		yield return null;
		isUpdatingList = false;
	}

	#region class

	/// <summary>
	/// Inspector-set parts of the confirm dialog, which extends the common dialog setup.
	/// </summary>
	[System.Serializable]
	public class DataPageNekobaaBuyConfirm : CommonDialogSetting
	{
		public GameObject productListItemPrefab;
		public Transform productParent;

		[HideInInspector] public NekobaaListItem productListItem;
		public UILabel needPoint;
		public UISprite needPointIcon;
		public UILabel playerPoint;
		public UISprite playerPointIcon;

		public void InitListItem()
		{
			// Created once, because PageNekobaaBuyConfirm.Start calls this only while the window
			// is still null.
			productListItem = ResourceManager.CreateObject<NekobaaListItem>(productListItemPrefab, productParent);
			productListItem.transform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
			AddTweenAlpha(productListItem.gameObject);
		}

		/// <summary>
		/// _target のウィジェットを、ダイアログの開閉の Tween で一緒に透明度を変えるようにする
		/// </summary>
		void AddTweenAlpha(GameObject _target)
		{
			// Returns without change when no Tween sits on the target or its parents; inactive
			// child widgets are included.
			Tween tween = _target.GetComponentInParent<Tween>();
			if (tween == null) return;
			foreach (UIWidget widget in _target.GetComponentsInChildren<UIWidget>(true))
			{
				tween.AddAlphaList(widget);
			}
		}

		/// <summary>
		/// Returns without change when the product has no item data. The limited id is 0 unless the
		/// currency is Gem_Limited, and the needed and held points share one icon.
		/// </summary>
		public void SetState(InfiniteScrollNekobaaListItem.Product product)
		{
			if (product.getItemData == null) return;
			
			productListItem.SetData(product, true);
			needPoint.text = product.practicalNum.ToString();
			GameConfig.PresentItemType useType = (GameConfig.PresentItemType)product.consumeItemData.type;
			uint limitedId = useType != GameConfig.PresentItemType.Gem_Limited ? 0 : product.consumeItemData.id;
			playerPoint.text = ed.getPlayerConsumePointMaxCap(useType, limitedId).ToString();
			string pointImageName = GameConfig.GetPointItemIconName(useType, limitedId);
			needPointIcon.spriteName = pointImageName;
			playerPointIcon.spriteName = pointImageName;

			string label = string.Empty;
			// The title follows the current confirm destination; any other destination leaves it
			// empty.
			switch((TransitMode)ed.transitParam.to)
			{
				case TransitMode.Shop_NekobaaBuyConfirm:		label = ed.GetLanguageData("common_name_540"); break;
				case TransitMode.Shop_TrialCoinBuyConfirm:		label = ed.GetLanguageData("common_name_617"); break;
				case TransitMode.Shop_LeagueCoinBuyConfirm:		label = ed.GetLanguageData("common_name_751"); break;
				case TransitMode.Shop_LimitedCoinConfirm:		label = ed.GetLanguageData("common_name_624"); break;
			}

			SetState(label, string.Empty, ed.GetLanguageData("system_666"), ed.GetLanguageData("system_248"), null, null, false);
		}
	}

	/// <summary>
	/// Shows the buy-confirm dialog for the product whose shopId equals selectShopItemId.
	/// </summary>
	private class PageNekobaaBuyConfirm : PageBase
	{
		private DataPageNekobaaBuyConfirm dataNekobaaBuyConfirm { get { return nbpm.dataPageNekobaaBuyConfirm; } }

		public PageNekobaaBuyConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			// The window and its list item are built once and reused on later visits.
			if (dataNekobaaBuyConfirm.window == null)
			{
				dataNekobaaBuyConfirm.CreateWindow(nbpm.rootPageNekobaaBuyConfirm, nbpm.OnClickBuyConfirmOk, nbpm.OnClickBuyConfirmCancel, null);
				dataNekobaaBuyConfirm.InitListItem();
			}

			// The first matching product fills the dialog; with no match the dialog keeps its
			// earlier contents.
			foreach (var product in nbpm.dataNowNekobaaContents.pageContents.scrollList.products)
			{
				if (product.shopId == nbpm.selectShopItemId)
				{
					dataNekobaaBuyConfirm.SetState(product);
					dataNekobaaBuyConfirm.UpdateUI();
					break;
				}
			}
			// OnClickBuyConfirmCancel turns this collider back off.
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Shop_NekobaaBuyConfirm ||
					transitMode == TransitMode.Shop_TrialCoinBuyConfirm ||
					transitMode == TransitMode.Shop_LeagueCoinBuyConfirm ||
					transitMode == TransitMode.Shop_LimitedCoinConfirm);
		}

		/// <summary>
		/// Always goes to the Nekobaa confirm page, whichever shop is shown.
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.Shop_NekobaaBuyConfirm);
		}
	}

	/// <summary>
	/// Shared by both headers; tabButtons is filled at runtime and persists between visits.
	/// </summary>
	[System.Serializable]
	public class DataPageNekobaaHeader
	{
		[HideInInspector] public List<NekobaaTabButton> tabButtons;
		public Transform tabAnchor;
		public UIGrid tabGrid;
		public GameObject buttonPrefab;
	}

	/// <summary>
	/// Header for the fixed shops; it runs again on each mode it covers.
	/// </summary>
	public class PageNekobaaHeader : PageBase
	{
		private List<int> pageInfoIndices;
		private DataPageNekobaaHeader dataNekobaaHeader { get { return nbpm.dataPageNekobaaHeader; } }

		public PageNekobaaHeader(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			TransitMode mode = (TransitMode)nbpm.ed.transitParam.to;
			int nowIndex = -1;
			// Only shop top pages match here, so on a confirm destination Start returns early and
			// shopTopPage keeps its top-page value.
			if (nbpm.pageInfoDataTable != null)
			{
				for (int i = 0; i < nbpm.pageInfoDataTable.Length; ++i)
				{
					if (mode == nbpm.pageInfoDataTable[i].shopPage)
					{
						nowIndex = i;
						break;
					}
				}
			}
			if (nowIndex == -1) return;

			nbpm.shopTopPage = nbpm.pageInfoDataTable[nowIndex].shopPage;
			nbpm.confirmPage = nbpm.pageInfoDataTable[nowIndex].confirmPage;
			// Tabs are built once and only for shops whose product count is at least 1. For
			// example, products only for Gem and Gem_Special give pageInfoIndices [0, 2].
			if(dataNekobaaHeader.tabButtons == null || dataNekobaaHeader.tabButtons.Count == 0)
			{
				dataNekobaaHeader.tabButtons = new List<NekobaaTabButton>();
				pageInfoIndices = new List<int>();
				var dic = mpb.nm.GetNekobaaProductCount();
				for (int i = 0; i < nbpm.pageInfoDataTable.Length; ++i)
				{
					if (dic[(uint)nbpm.pageInfoDataTable[i].shopType] < 1) continue;
					pageInfoIndices.Add(i);
				}

				// With zero or one shop available, the tab bar is hidden.
				if (pageInfoIndices.Count <= 1)
				{
					dataNekobaaHeader.tabAnchor.gameObject.SetActive(false);
				}
				else
				{
					dataNekobaaHeader.tabAnchor.gameObject.SetActive(true);
					for (int index = 0; index < pageInfoIndices.Count; ++index)
					{
						var button = ResourceManager.CreateObject<NekobaaTabButton>(dataNekobaaHeader.buttonPrefab, dataNekobaaHeader.tabAnchor);
						PageInfoData pageInfo = nbpm.pageInfoDataTable[pageInfoIndices[index]];
						button.SetState(nbpm.ed.GetItemLanguage((uint)pageInfo.consumeItem), () =>
						{
							nbpm.OnClickPageTab(pageInfo);
						},
						nbpm.nm.IsNotSeenProductsExistAtNekobaaShop(pageInfo.shopType));
						dataNekobaaHeader.tabButtons.Add(button);
					}

					dataNekobaaHeader.tabGrid.Reposition();
				}
			}

			// tabButtons[i] lines up with pageInfoIndices[i]. For example, indices [0, 2] with
			// nowIndex 2 switch on button 1, and the selected tab's badge is hidden.
			if (pageInfoIndices != null && pageInfoIndices.Count > 1 && dataNekobaaHeader.tabButtons.Count > 1)
			{
				bool isSelect;
				for (int i = 0; i < pageInfoIndices.Count; ++i)
				{
					isSelect = (pageInfoIndices[i] == nowIndex);
					dataNekobaaHeader.tabButtons[i].buttonSetting.SetButtonType(isSelect ? CommonButtonSetting.ButtonType.MENU_ON : CommonButtonSetting.ButtonType.MENU_OFF, isSelect);
					if (isSelect)
					{
						dataNekobaaHeader.tabButtons[i].badgeObject.SetActive(false);
					}
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Shop_NekobaaTop ||
					transitMode == TransitMode.Shop_NekobaaBuyConfirm ||
					transitMode == TransitMode.Shop_TrialCoinTop ||
					transitMode == TransitMode.Shop_TrialCoinBuyConfirm ||
					transitMode == TransitMode.Shop_LeagueCoinTop ||
					transitMode == TransitMode.Shop_LeagueCoinBuyConfirm);
		}

		// A tab tap keeps the header open; its start runs again to take the tab's pages and selection.
		public override bool isStartOnEachMode { get { return true; } }
	}

	/// <summary>
	/// Same header logic for limited coins: there is one tab per limitedCoinInfo entry, with no
	/// product-count filter, and tab i maps straight to table entry i.
	/// </summary>
	public class PageNekobaaHeaderLimited : PageBase
	{
		private DataPageNekobaaHeader dataHeaderLimited { get { return nbpm.dataPageNekobaaHeaderLimited; } }

		public PageNekobaaHeaderLimited(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			TransitMode mode = (TransitMode)nbpm.ed.transitParam.to;
			int nowIndex = -1;
			if (nbpm.limitedPageInfoDataTable != null)
			{
				for (int i = 0; i < nbpm.limitedPageInfoDataTable.Length; ++i)
				{
					if (mode == nbpm.limitedPageInfoDataTable[i].shopPage)
					{
						nowIndex = i;
						break;
					}
				}
			}
			if (nowIndex == -1) return;

			nbpm.shopTopPage = nbpm.limitedPageInfoDataTable[nowIndex].shopPage;
			nbpm.confirmPage = nbpm.limitedPageInfoDataTable[nowIndex].confirmPage;

			// A single coin, including the placeholder, hides the tab bar.
			if (nbpm.limitedCoinInfo.Count <= 1)
			{
				dataHeaderLimited.tabAnchor.gameObject.SetActive(false);
			}
			else
			{
				dataHeaderLimited.tabAnchor.gameObject.SetActive(true);
				if (dataHeaderLimited.tabButtons == null || dataHeaderLimited.tabButtons.Count == 0)
				{
					dataHeaderLimited.tabButtons = new List<NekobaaTabButton>();
					for (int i = 0; i < nbpm.limitedCoinInfo.Count; ++i)
					{
						var button = ResourceManager.CreateObject<NekobaaTabButton>(dataHeaderLimited.buttonPrefab, dataHeaderLimited.tabAnchor);
						PageInfoData pageInfo = nbpm.limitedPageInfoDataTable[i];
						button.SetState(nbpm.limitedCoinInfo[i].name, () => 
						{
							nbpm.OnClickPageTab(pageInfo);
						},
						pageInfo.limitedInfo != null ? nbpm.nm.IsNotSeenProductsExistAtNekobaaShopLimited(pageInfo.limitedInfo.id) : false);
						dataHeaderLimited.tabButtons.Add(button);
					}
					dataHeaderLimited.tabGrid.Reposition();
				}

				bool isSelect;
				for (int i = 0; i < dataHeaderLimited.tabButtons.Count; ++i)
				{
					isSelect = (i == nowIndex);
					dataHeaderLimited.tabButtons[i].buttonSetting.SetButtonType(isSelect ? CommonButtonSetting.ButtonType.MENU_ON : CommonButtonSetting.ButtonType.MENU_OFF, isSelect);
					if (isSelect)
					{
						dataHeaderLimited.tabButtons[i].badgeObject.SetActive(false);
					}
				}
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return (transitMode == TransitMode.Shop_LimitedCoinFirst ||
					transitMode == TransitMode.Shop_LimitedCoinSecond ||
					transitMode == TransitMode.Shop_LimitedCoinThird ||
					transitMode == TransitMode.Shop_LimitedCoinFourth ||
					transitMode == TransitMode.Shop_LimitedCoinConfirm);
		}

		// A tab tap keeps the header open; its start runs again to take the tab's pages and selection.
		public override bool isStartOnEachMode { get { return true; } }
	}

	/// <summary>
	/// One per ContentsKind; the manager writes pageInfoData, and attributeFilter is attached when
	/// a shop top page starts.
	/// </summary>
	[System.Serializable]
	public class DataPageNekobaaShopContents
	{
		[HideInInspector] public NekobaaShopContents pageContents;
		public GameObject contentsPrefab;
		public Transform contentsParent;

		public PageInfoData pageInfoData;
		[HideInInspector] public bool[] attributeFilter;
	}

	public class PageNekobaaShopContents : PageBase
	{
		GameConfig.PresentItemType consumePointType;
		private int contentsKind;
		private bool isDialogOpen;

		/// <summary>
		/// Without a kind, contentsKind stays 0, which is the Main slot.
		/// </summary>
		public PageNekobaaShopContents(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public PageNekobaaShopContents(ManagerPageBase mpb, Transform root, ContentsKind kind) : base(mpb, root)
		{
			contentsKind = (int)kind;
		}

		private DataPageNekobaaShopContents dataNekobaaContents { get { return nbpm.dataPageNekobaaShopContents[contentsKind]; } }

		public override void Start()
		{
			base.Start();
			isDialogOpen = false;
			// Each slot creates its contents object on its first start and wires it back to the
			// manager.
			if (dataNekobaaContents.pageContents == null)
			{
				dataNekobaaContents.pageContents = ResourceManager.CreateObject<NekobaaShopContents>(dataNekobaaContents.contentsPrefab, dataNekobaaContents.contentsParent);
				dataNekobaaContents.pageContents.nbpm = nbpm;
				dataNekobaaContents.pageContents.scrollList.mpb = nbpm;
			}

			int nowIndex = -1;
			TransitMode mode = (TransitMode)nbpm.ed.transitParam.to;
			// Reads from the table that matches the current shop family. All fixed point panels
			// are hidden first, and the last entry matching the shop or confirm page becomes
			// nowIndex.
			var pageInfoDataTable = nbpm.isLimitedShopPage ? nbpm.limitedPageInfoDataTable : nbpm.pageInfoDataTable;
			dataNekobaaContents.pageContents.pointInfoLimited.gameObject.SetActive(false);
			if (dataNekobaaContents.pageContents.pointInfos != null)
			{
				for (int i = 0, max = Mathf.Min(dataNekobaaContents.pageContents.pointInfos.Length, pageInfoDataTable.Length); i < max; ++i)
				{
					dataNekobaaContents.pageContents.pointInfos[i].gameObject.SetActive(false);
					if (mode == pageInfoDataTable[i].shopPage || mode == pageInfoDataTable[i].confirmPage)
					{
						nowIndex = i;
					}
				}
			}
			if (nowIndex != -1)
			{
				// Limited pages use the single limited point panel, while fixed shops use the
				// panel at nowIndex.
				var info = nbpm.isLimitedShopPage ? dataNekobaaContents.pageContents.pointInfoLimited : dataNekobaaContents.pageContents.pointInfos[nowIndex];
				info.gameObject.SetActive(true);
				// Only the top page refreshes points, the filter, the list and the seen marks; the
				// confirm page leaves them as they are.
				if (mode == pageInfoDataTable[nowIndex].shopPage)
				{
					info.SetConsumePoint(pageInfoDataTable[nowIndex].consumeItem, !nbpm.isLimitedShopPage ? null : nbpm.limitedCoinInfo[nowIndex]);
					if (nbpm.ed.userInfo.pointShopFilter == null)
					{
						nbpm.ed.userInfo.pointShopFilter = new Dictionary<string, bool[]>();
					}
					if (info.attributeButtons.Length > 0)
					{
						// The filter key is the destination's string form, so each shop top page
						// keeps its own saved filter.
						string modeLabel = nbpm.ed.transitParam.to.ToString();
						if (!nbpm.ed.userInfo.pointShopFilter.ContainsKey(modeLabel))
						{
							// A new filter starts with every attribute enabled.
							nbpm.ed.userInfo.pointShopFilter[modeLabel] = Enumerable.Repeat(true, GameConfig.UNIT_ATTRIBUTE_MAX).ToArray();
						}
						// Load the saved filter when this slot does not already hold this
						// destination's array. Later visits to the same destination keep it.
						if (dataNekobaaContents.attributeFilter != nbpm.ed.userInfo.pointShopFilter[modeLabel])
						{
							// The slot's filter is the same array object stored in
							// pointShopFilter. Writing into attributeFilter therefore changes the
							// saved user data directly, and Save() persists it.
							dataNekobaaContents.attributeFilter = nbpm.ed.userInfo.pointShopFilter[modeLabel];
							info.InitAttributeButtons(dataNekobaaContents.attributeFilter);
						}
					}
					nbpm.ApplyScrollListFilter();

					GameConfig.JewelShopType shopType = dataNekobaaContents.pageInfoData.shopType;
					uint gemLimitedId = (uint)(dataNekobaaContents.pageInfoData.limitedInfo != null ? dataNekobaaContents.pageInfoData.limitedInfo.id : 0);
					// Counts only products newly marked as seen, and saves user data only when
					// that count is above zero.
					int count = 0;
					var productList = nbpm.nm.GetNekobaaProductList((uint)shopType, gemLimitedId);
					foreach (var item in productList)
					{
						if (shopType == GameConfig.JewelShopType.Limited)
						{
							if (nbpm.ed.userInfo.AddSawJewelLimitedShopItems(item.jewel_shop_id))
							{
								count += 1;
							}
						}
						else
						{
							if (nbpm.ed.userInfo.AddSawJewelShopItems(item.jewel_shop_id))
							{
								count += 1;
							}
						}
					}
					if (count > 0)
					{
						mpb.ed.userInfo.Save();
					}
				}
			}
		}

		public override void End()
		{
			base.End();
			// Hides the scroll bar when the page ends.
			dataNekobaaContents.pageContents.scrollList.SetActiveScrollBar(false);
		}

		/// <summary>
		/// After the page is in and its tween is done, this runs every frame. An empty product list
		/// opens the closing dialog once, because isDialogOpen is reset only in Start. The filter
		/// is saved every frame, but disk writes happen only on change.
		/// </summary>
		public override void Update()
		{
			base.Update();

			if (isPageIn && !isTweenActive())
			{
				if (dataNekobaaContents.pageInfoData != null)
				{
					var currentList = mpb.nm.GetNekobaaProductList((uint)dataNekobaaContents.pageInfoData.shopType, dataNekobaaContents.pageInfoData.gemLimitedId);
					if (!isDialogOpen && currentList.Count == 0)
					{
						isDialogOpen = true;
						cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NekobaaCloseItem, closeDialog => {
							closeDialog();
							mpb.sm.LoadScene(SceneList.SceneShop, TransitMode.Shop_MenuTop);
						});
					}
				}
				mpb.nekobaaPageManager.SaveAttributeFilter();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// The slot that is not current never claims the confirm page, so confirming shows only
			// the current slot. Either slot still claims its own shop page.
			if (dataNekobaaContents.pageInfoData == null) return false;
			if (contentsKind != (int)nbpm.nowKind &&
				dataNekobaaContents.pageInfoData.confirmPage == transitMode)
				return false;

			return (dataNekobaaContents.pageInfoData.shopPage == transitMode || dataNekobaaContents.pageInfoData.confirmPage == transitMode);
		}
	}

	#endregion

	#region property

	/// <summary>
	/// The slot selected by nowKind; buying, refreshing and filtering all read through it.
	/// </summary>
	public DataPageNekobaaShopContents dataNowNekobaaContents { get { return dataPageNekobaaShopContents[(int)nowKind]; } }

	#endregion
}
