/*
 * Builds one gasha entry in a scrolling list from one of four kinds of server data: rare, step-up
 * rare, friend or ticket gasha. Each Initialize overload stores its data, fills the time, ticker
 * and title labels, and creates a roll list whose pages are a front banner followed by one detail
 * page per known character. It then adds the draw buttons for that kind and sets the panel depth,
 * the news button and SortNo. The type and banner getters, the open-time check, the click handlers
 * and CompareSortNo all read that stored data or the roll list, so the handlers rely on an
 * Initialize call having run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GashaListItem : LanguageUtil{
	public UILabel timeLabel;
	public UILabel tickerLabel;
	public UILabel titleLabel;
	public Transform bannerParent;
	public Transform gashaBUttonParent;
	public GameObject RareGashaButtonPrefab;
	public GameObject BannerRareGashaBasePrefab;
	public GameObject BannerTicketGashaBasePrefab;
	public GameObject GashaCharaDetailPrefab;
	public GameObject GashaDetailRollListPrefab;
	public GameObject PageSymbol;
	public GameObject leftArrow;
	public GameObject rightArrow;
	private GashaDetailRollListAdviser rollListAdviser;
	public UISprite upblock;
	public UISprite downblock;
	public Transform GashaWindowParent;
	public GameObject PartitionObject;
	public UIPanel backgroundPanel;
	public Transform TicketButton;
	public Transform JewelButton;
	public GameObject TicketButtonPrefab;
	public GameObject TicketButtonSpecialPrefab;
	public UIPanel TicketButtonUiPanel;
	public UIPanel JewelButtonUiPanel;
	public GameObject TicketButtonObject;
	public GameObject JewelButtonObject;
	public GameObject StepGashaIconPrefab;
	public BoxCollider GashaNewsButton;
	public GameObject NewsButton_Obj;
	//magic相当のソート番号
	public uint SortNo;
	/// <summary>
	/// Each Initialize overload fills only its own one of these four fields. The getters and
	/// handlers below test them for null to find which kind of gasha this item shows.
	/// </summary>
	private Net.GashaRareData rData;
	private Net.GashaFriendData fData;
	private Net.GashaTicketOpenData tData;
	private Net.StepupRareGashaData sData;
	public UISprite Ticket_UpBlock;
	public UISprite Ticket_DownBlock;

	/// <summary>
	/// Checks the stored data in the order rare, friend, ticket, step-up and returns the first
	/// non-null one's gasha_type. For step-up data the value comes from its embedded rare data.
	/// Returns 0 before any Initialize.
	/// </summary>
	public uint gashaType {
		get {
			uint type = 0;
			if (rData != null) {
				type = rData.gasha_type;
			} else if (fData != null) {
				type = fData.gasha_type;
			} else if (tData != null) {
				type = tData.gasha_type;
			} else if (sData != null) {
				type = sData.gashaRareData.gasha_type;
			}
			return type;
		}
	}

	/// <summary>
	/// Uses the same lookup order as gashaType, and returns 0 when no data is stored.
	/// </summary>
	public ushort topBannerId {
		get {
			ushort topBannerId = 0;
			if (rData != null) {
				topBannerId = rData.top_banner_id;
			} else if (fData != null) {
				topBannerId = fData.top_banner_id;
			} else if (tData != null) {
				topBannerId = tData.top_banner_id;
			} else if (sData != null) {
				topBannerId = sData.gashaRareData.top_banner_id;
			}
			return topBannerId;
		}
	}

	/// <summary>
	/// レア封入のデータから初期化
	/// </summary>
	/// <param name="_data">レア封入のデータ</param>
	public void Initialize(GashaPageManager _gm, Net.GashaRareData _data, int no){
		int bannerCount = 0;

		rData = _data;

		// The label is empty when TimeUtility reports a standing event. Otherwise the localized
		// format string receives the converted end date, written as a leading space then
		// year/month/day hour:minute.
		timeLabel.text = TimeUtility.IsStandingEvent(rData.ed_date) ? string.Empty : string.Format(ed.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(rData.ed_date).ToString(" yyyy/MM/dd HH:mm"));
		tickerLabel.text = rData.ticker;
		GameObject obj = null;
		Transform tf = null;

		// The roll list is parented under bannerParent at unit scale and at the origin. Every
		// banner and character page below goes under its contents.
		obj = Instantiate(GashaDetailRollListPrefab) as GameObject;
		tf = obj.transform;
		tf.parent = bannerParent;
		tf.localScale = Vector3.one;
		tf.localPosition = Vector3.zero;

		rollListAdviser = obj.GetComponent<GashaDetailRollListAdviser>();
		rollListAdviser.pageSymbol = PageSymbol;
		// The nearest parent UIScrollView is handed to the roll list here and, below, to each
		// button.
		rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
		rollListAdviser.scrollView.gameObject.AddComponent<UniversalClippingPanel>();
		tickerLabel.gameObject.AddComponent<UniversalExpandScroller>();

		// バナー追加
		BannerRareGashaBase banner = ResourceManager.CreateObject<BannerRareGashaBase>(BannerRareGashaBasePrefab, rollListAdviser.contents);
		// The front banner is page 0 at the contents origin, so character pages start counting
		// from 1.
		banner.Initialize(_data.front_banner_id);
		bannerCount++;

		//ガシャキャラ追加
		string[] banners = rData.banner_chara_ids.Split(',');
		foreach (string b in banners) {
			uint carId;
			if (!uint.TryParse(b, out carId)) {
				carId = 0;
			}
			// Only IDs present in ed.units get a page, and bannerCount advances only then, so
			// skipped IDs leave no gap. A non-numeric entry was turned into 0 above and is looked
			// up as ID 0.
			if (ed.units.ContainsKey(carId)) {

				//カード情報設定
				obj = Instantiate(GashaCharaDetailPrefab) as GameObject;
				tf = obj.transform;
				tf.parent = rollListAdviser.contents;
				tf.localScale = Vector3.one;
				// Pages sit 750 units apart along x. With banner_chara_ids "12,abc,34", both IDs
				// known and no unit 0, the two character pages land at x=750 and x=1500.
				tf.localPosition = new Vector3(bannerCount * 750, 0, 0);

				GashaCharaDetail gashaChara = obj.GetComponent<GashaCharaDetail>();
				ResourceManager rm = SingleObject<ResourceManager>.instance;
				gashaChara.Initialize(ed.GetUnit(carId), rm.GetCardTrimming(carId, TrimmingCardType.Gasha));
				bannerCount++;
			}
		}
		
		// ガシャ名
		titleLabel.text = _data.name;

		//ガシャボタン
		GashaButton button = null;
		// The rare type decides the layout. The three event or daily types get exactly one button:
		// the multi draw when continuity_flag is positive, otherwise the single draw. Both
		// variants show the limit count via SetLimitGashaCount.
		switch ((SelectGashaData.GashaType)rData.gasha_rare_type) {
		case SelectGashaData.GashaType.EventOneMulti:
		case SelectGashaData.GashaType.DailySingle:
		case SelectGashaData.GashaType.DailyEventOneMulti:
			if (rData.continuity_flag > 0) {
				button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, JewelButton);
				button.InitializeRareGasha(_data.gasha_rare_id, _data.continuity_count, _data.bonus_flag, _data.bonus_count, _data.first_free_flag, _data.first_free_count, _data.continuity_consume_num, rData.gasha_rare_type);
				button.SetLimitGashaCount(_data);
				button.scroller = GetComponentInParent<UIScrollView>();
			} else {
				button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, JewelButton);
				button.InitializeRareGasha(_data.gasha_rare_id, 1, _data.bonus_flag, _data.bonus_count, _data.first_free_flag, _data.first_free_count, _data.once_consume_num, rData.gasha_rare_type);
				button.SetLimitGashaCount(_data);
				button.scroller = GetComponentInParent<UIScrollView>();
			}
			break;
		// Stepup and every other type: with continuity on, there is a single-draw button when
		// once_consume_num is positive and then the multi-draw button. Without continuity there is
		// only the single draw. All buttons in this branch hide the limit display.
		case SelectGashaData.GashaType.Stepup:
		default:
			if (rData.continuity_flag > 0) {
				if (_data.once_consume_num > 0) {
					button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, JewelButton);
					button.InitializeRareGasha(_data.gasha_rare_id, 1, _data.bonus_flag, _data.bonus_count, _data.first_free_flag, _data.first_free_count, _data.once_consume_num, rData.gasha_rare_type);
					button.LimitGashaCountDisable();
					button.scroller = GetComponentInParent<UIScrollView>();
				}

				// The multi draw uses continuity_count draws for continuity_consume_num, and it is
				// always created after the optional single button.
				button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, JewelButton);
				button.InitializeRareGasha(_data.gasha_rare_id, _data.continuity_count, _data.bonus_flag, _data.bonus_count, _data.first_free_flag, _data.first_free_count, _data.continuity_consume_num, rData.gasha_rare_type);
				button.LimitGashaCountDisable();
				button.scroller = GetComponentInParent<UIScrollView>();
			} else {
				button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, JewelButton);
				button.InitializeRareGasha(_data.gasha_rare_id, 1, _data.bonus_flag, _data.bonus_count, _data.first_free_flag, _data.first_free_count, _data.once_consume_num, rData.gasha_rare_type);
				button.LimitGashaCountDisable();
				button.scroller = GetComponentInParent<UIScrollView>();
			}
			break;
		}
		// The arrows are handed over before rollListAdviser.Initialize(0), which starts the roll
		// list on page 0 once every page is under contents.
		rollListAdviser.leftArrow = leftArrow;
		rollListAdviser.rightArrow = rightArrow;
		rollListAdviser.Initialize(0);
		// The panel depth comes from the entry's index in the list; see DepthOffSet.
		DepthOffSet(no);
		// NewsButtonCollider reads the data field assigned at the top of this method, so it runs
		// after that assignment.
		NewsButtonCollider();

		//ソート番号格納
		SortNo = _data.sort_no;
	}

	/// <summary>
	/// レア封入のアステップ回せデータから初期化
	/// </summary>
	/// <param name="_data">レア封入のデータ</param>
	public void Initialize(GashaPageManager _gm, Net.StepupRareGashaData _data, int no){
		// Builds the same banner and character pages as the rare overload, but reads every field
		// from the step-up data's embedded gashaRareData and takes its buttons from
		// StepGashaIconPrefab.
		int bannerCount = 0;

		sData = _data;

		timeLabel.text = TimeUtility.IsStandingEvent(sData.gashaRareData.ed_date) ? string.Empty : string.Format(ed.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(sData.gashaRareData.ed_date).ToString(" yyyy/MM/dd HH:mm"));
		tickerLabel.text = sData.gashaRareData.ticker;
		GameObject obj = null;
		Transform tf = null;

		obj = Instantiate(GashaDetailRollListPrefab) as GameObject;
		tf = obj.transform;
		tf.parent = bannerParent;
		tf.localScale = Vector3.one;
		tf.localPosition = Vector3.zero;

		rollListAdviser = obj.GetComponent<GashaDetailRollListAdviser>();
		rollListAdviser.pageSymbol = PageSymbol;
		rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
		rollListAdviser.scrollView.gameObject.AddComponent<UniversalClippingPanel>();
		tickerLabel.gameObject.AddComponent<UniversalExpandScroller>();

		// バナー追加
		BannerRareGashaBase banner = ResourceManager.CreateObject<BannerRareGashaBase>(BannerRareGashaBasePrefab, rollListAdviser.contents);
		banner.Initialize(sData.gashaRareData.front_banner_id);
		bannerCount++;

		//ガシャキャラ追加
		string[] banners = sData.gashaRareData.banner_chara_ids.Split(',');
		foreach (string b in banners) {
			uint carId;
			if (!uint.TryParse(b, out carId)) {
				carId = 0;
			}
			if (ed.units.ContainsKey(carId)) {

				//カード情報設定
				obj = Instantiate(GashaCharaDetailPrefab) as GameObject;
				tf = obj.transform;
				tf.parent = rollListAdviser.contents;
				tf.localScale = Vector3.one;
				tf.localPosition = new Vector3(bannerCount * 750, 0, 0);

				GashaCharaDetail gashaChara = obj.GetComponent<GashaCharaDetail>();
				ResourceManager rm = SingleObject<ResourceManager>.instance;
				gashaChara.Initialize(ed.GetUnit(carId), rm.GetCardTrimming(carId, TrimmingCardType.Gasha));
				bannerCount++;
			}
		}
		
		// ガシャ名
		titleLabel.text = sData.gashaRareData.name;

		//ガシャボタン
		GashaButton button = null;

		// A single-draw step-up button is added unless the type is EventOneMulti, and only when
		// once_consume_num is positive. It hides the limit display.
		if ((SelectGashaData.GashaType)sData.gashaRareData.gasha_rare_type != SelectGashaData.GashaType.EventOneMulti) {
			if (sData.gashaRareData.once_consume_num > 0) {
				button = ResourceManager.CreateObject<GashaButton>(StepGashaIconPrefab, JewelButton);
				// Besides the rare fields, the button gets the step-up ID, the number of steps as
				// the length of gasha_rare_ids, and the player's step-up record from ed.
				button.InitializeStepupGasha(sData.gasha_stepup_id, sData.gashaRareData.gasha_rare_id, 1, sData.gashaRareData.bonus_flag, sData.gashaRareData.bonus_count, sData.gashaRareData.first_free_flag, sData.gashaRareData.first_free_count, sData.gashaRareData.once_consume_num, sData.gashaRareData.gasha_rare_type, sData.gasha_rare_ids.Length, ed.GetGashaUserStepupData(sData.gasha_stepup_id));
				button.LimitGashaCountDisable();
				button.scroller = GetComponentInParent<UIScrollView>();
			}
		}

		// The multi-draw button appears whenever continuity_flag is positive, whatever the type.
		// Unlike the single one, it shows the limit count from the embedded rare data.
		if (sData.gashaRareData.continuity_flag > 0) {
			button = ResourceManager.CreateObject<GashaButton>(StepGashaIconPrefab, JewelButton);
			button.InitializeStepupGasha(sData.gasha_stepup_id, sData.gashaRareData.gasha_rare_id, sData.gashaRareData.continuity_count, sData.gashaRareData.bonus_flag, sData.gashaRareData.bonus_count, sData.gashaRareData.first_free_flag, sData.gashaRareData.first_free_count, sData.gashaRareData.continuity_consume_num, sData.gashaRareData.gasha_rare_type, sData.gasha_rare_ids.Length, ed.GetGashaUserStepupData(sData.gasha_stepup_id));
			button.SetLimitGashaCount(_data.gashaRareData);
			button.scroller = GetComponentInParent<UIScrollView>();
		}

		rollListAdviser.leftArrow = leftArrow;
		rollListAdviser.rightArrow = rightArrow;
		rollListAdviser.Initialize(0);
		DepthOffSet(no);
		NewsButtonCollider();

		//ソート番号格納
		SortNo = _data.gashaRareData.sort_no;
	}

	/// <summary>
	/// フレンドガシャのデータから初期化
	/// </summary>
	/// <param name="_data">フレンドガシャのデータ</param>
	public void Initialize(GashaPageManager _gm, Net.GashaFriendData _data, int no){
		int bannerCount = 0;

		fData = _data;

		timeLabel.text = TimeUtility.IsStandingEvent(fData.ed_date) ? string.Empty : string.Format(ed.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(fData.ed_date).ToString(" yyyy/MM/dd HH:mm"));
		tickerLabel.text = fData.ticker;

		GameObject obj = null;
		Transform tf = null;

		obj = Instantiate(GashaDetailRollListPrefab) as GameObject;
		tf = obj.transform;
		tf.parent = bannerParent;
		tf.localScale = Vector3.one;
		tf.localPosition = Vector3.zero;

		rollListAdviser = obj.GetComponent<GashaDetailRollListAdviser>();
		rollListAdviser.pageSymbol = PageSymbol;
		rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
		rollListAdviser.scrollView.gameObject.AddComponent<UniversalClippingPanel>();
		tickerLabel.gameObject.AddComponent<UniversalExpandScroller>();

		// バナー追加
		BannerFriendGashaBase banner = ResourceManager.CreateObject<BannerFriendGashaBase>(BannerRareGashaBasePrefab, rollListAdviser.contents);
		banner.Initialize(_data.front_banner_id);
		bannerCount++;

		//ガシャキャラ追加
		string[] banners = fData.banner_chara_ids.Split(',');

		foreach (string b in banners) {
			uint carId = 0;

			// Unlike the rare overloads, a non-numeric entry is skipped outright instead of being
			// looked up as ID 0.
			if (uint.TryParse(b, out carId) && ed.units.ContainsKey (carId)) {

				//カード情報設定
				obj = Instantiate (GashaCharaDetailPrefab) as GameObject;
				tf = obj.transform;
				tf.parent = rollListAdviser.contents;
				tf.localScale = Vector3.one;
				tf.localPosition = new Vector3 (bannerCount * 750, 0, 0);

				GashaCharaDetail gashaChara = obj.GetComponent<GashaCharaDetail> ();
				ResourceManager rm = SingleObject<ResourceManager>.instance;
				gashaChara.Initialize (ed.GetUnit (carId), rm.GetCardTrimming (carId, TrimmingCardType.Gasha));

				bannerCount++;
			}
		}

		// ガシャ名
		titleLabel.text = _data.name;

		//ガシャボタン
		GashaButton button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, JewelButton);
		// The first friend button draws once at once_consume_num.
		button.InitializeFriendGasha(_data.gasha_friend_id, 1, 0, 0, _data.once_consume_num);
		button.scroller = GetComponentInParent<UIScrollView>();

		//ガシャボタン10連
		button = ResourceManager.CreateObject<GashaButton>(RareGashaButtonPrefab, JewelButton);
		// The ten-draw cost is ten times the single cost, with no discount applied here:
		// once_consume_num 200 gives 2000.
		button.InitializeFriendGasha(_data.gasha_friend_id, 10, 0, 0, 10 * _data.once_consume_num);
		button.scroller = GetComponentInParent<UIScrollView>();

		rollListAdviser.leftArrow = leftArrow;
		rollListAdviser.rightArrow = rightArrow;
		rollListAdviser.Initialize(0);
		DepthOffSet(no);
		NewsButtonCollider();

		//ソート番号格納
		SortNo = 99;
	}

	/// <summary>
	/// チケットガシャデータから初期化
	/// </summary>
	/// <param name="_data">チケットガシャデータ</param>
	public void Initialize(GashaPageManager _gm, Net.GashaTicketOpenData _data, int no){
		int bannerCount = 0;

		tData = _data;

		timeLabel.text = TimeUtility.IsStandingEvent(tData.ed_date) ? string.Empty : string.Format(ed.GetLanguageData("system_425"), TimeUtility.CalcTimeDifference(tData.ed_date).ToString(" yyyy/MM/dd HH:mm"));
		tickerLabel.text = tData.ticker;

		GameObject obj = null;
		Transform tf = null;

		obj = Instantiate(GashaDetailRollListPrefab) as GameObject;
		tf = obj.transform;
		tf.parent = bannerParent;
		tf.localScale = Vector3.one;
		tf.localPosition = Vector3.zero;

		rollListAdviser = obj.GetComponent<GashaDetailRollListAdviser>();
		rollListAdviser.pageSymbol = PageSymbol;
		rollListAdviser.scroller = GetComponentInParent<UIScrollView>();
		rollListAdviser.scrollView.gameObject.AddComponent<UniversalClippingPanel>();
		tickerLabel.gameObject.AddComponent<UniversalExpandScroller>();

		// バナー追加
		BannerTicketGashaBase banner = ResourceManager.CreateObject<BannerTicketGashaBase>(BannerTicketGashaBasePrefab, rollListAdviser.contents);
		banner.Initialize(_data.front_banner_id);
		bannerCount++;

		//ガシャキャラ追加
		string[] banners = tData.banner_chara_ids.Split(',');

		foreach (string b in banners) {
			uint carId = 0;

			if (uint.TryParse(b, out carId) && ed.units.ContainsKey(carId)) {

				//カード情報設定
				obj = Instantiate(GashaCharaDetailPrefab) as GameObject;
				tf = obj.transform;
				tf.parent = rollListAdviser.contents;
				tf.localScale = Vector3.one;
				tf.localPosition = new Vector3(bannerCount * 750, 0, 0);

				GashaCharaDetail gashaChara = obj.GetComponent<GashaCharaDetail>();
				ResourceManager rm = SingleObject<ResourceManager>.instance;
				gashaChara.Initialize(ed.GetUnit(carId), rm.GetCardTrimming(carId, TrimmingCardType.Gasha));

			bannerCount++;
			}
		}

		// ガシャ名
		titleLabel.text = _data.name;

		// isInfinity picks the background sprite for both ticket blocks and, below, the button
		// prefab: TicketButtonPrefab when true, TicketButtonSpecialPrefab when false.
		if (_data.isInfinity) {
			Ticket_UpBlock.spriteName = "gasha_bg_04_adj2";
			Ticket_DownBlock.spriteName = "gasha_bg_04_adj2";
		} else {
			Ticket_UpBlock.spriteName = "gasha_bg_05_adj2";
			Ticket_DownBlock.spriteName = "gasha_bg_05_adj2";
		}

		//チケットボタン
		List<Net.GashaTicketSheet> _sheets = _data.GetSheets();
		// With two or more sheets, only the first two are used, ordered by type_once_consume_num.
		// The else branch reads _sheets[0], so the list needs at least one sheet.
		if (_sheets.Count > 1) {
			Net.GashaTicketSheet sheet1 = _sheets[0];
			Net.GashaTicketSheet sheet2 = _sheets[1];
			Net.GashaTicketSheet sheetSmall = null;
			Net.GashaTicketSheet sheetLarge = null;
			
			// The sheet with the strictly higher cost becomes the large one, and on a tie sheet1
			// is the small one. For example, costs of 10 and 1 put sheet1 in the large slot with
			// the false flag and sheet2 in the small slot with the true flag.
			if (sheet1.type_once_consume_num > sheet2.type_once_consume_num) {
				sheetSmall = sheet2;
				sheetLarge = sheet1;
			} else {
				sheetSmall=sheet1;
				sheetLarge = sheet2;
			}
			
			GameObject prefab = _data.isInfinity ? TicketButtonPrefab : TicketButtonSpecialPrefab;
			
			// Each ticket button gets the gasha ID, the sheet's ticket type and cost, and the
			// player's current count of that ticket from ed.
			GashaButton button = ResourceManager.CreateObject<GashaButton>( prefab , TicketButton );
			button.InitializeTicketGasha(
				_data.gasha_g_ticket_id,
				sheetLarge.type_g_ticket_id,
				sheetLarge.type_once_consume_num,
				false , //1回押し
				ed.GetGashaTicketPossess( sheetLarge.type_g_ticket_id ) //所持数
				);
			button.scroller = GetComponentInParent<UIScrollView>();
			
			button = ResourceManager.CreateObject<GashaButton>( prefab , TicketButton );
			button.InitializeTicketGasha(
				_data.gasha_g_ticket_id,
				sheetSmall.type_g_ticket_id,
				sheetSmall.type_once_consume_num,
				true , //10回押し
				ed.GetGashaTicketPossess( sheetSmall.type_g_ticket_id ) //所持数
				);
			button.scroller = GetComponentInParent<UIScrollView>();
		} else {
			// A lone sheet gets one button with the flag set to true, the same flag the small
			// sheet gets above.
			Net.GashaTicketSheet sheet = _sheets[0];
			GameObject prefab = _data.isInfinity ? TicketButtonPrefab : TicketButtonSpecialPrefab;
			GashaButton button = ResourceManager.CreateObject<GashaButton>( prefab , TicketButton );
			button.InitializeTicketGasha(
				_data.gasha_g_ticket_id,
				sheet.type_g_ticket_id,
				sheet.type_once_consume_num,
				true , //10回押し
				ed.GetGashaTicketPossess( sheet.type_g_ticket_id ) //所持数
				);
			button.scroller = GetComponentInParent<UIScrollView>();
		}

		rollListAdviser.leftArrow = leftArrow;
		rollListAdviser.rightArrow = rightArrow;
		rollListAdviser.Initialize(0);
		DepthOffSet(no);
		NewsButtonCollider();

		//ソート番号格納
		SortNo = _data.sort_no;
	}

	// 深度調整
	public void DepthOffSet(int offset) {
		// The background panel depth is the list index plus 7 (5 plus the fixed 2). Entry 3 gets
		// depth 10, so later entries draw above earlier ones.
		const int fixDepth = 2;
		backgroundPanel.depth = offset + 5 + fixDepth;
	}

	//ガシャ間の線
	public void CreatePartition() {
		// Adds a separator sprite under GashaWindowParent at y 665 with depth 120. None of this
		// class's Initialize overloads calls it.
		UISprite obj = ResourceManager.CreateObject<UISprite>(PartitionObject, GashaWindowParent, new Vector3(0, 665), Vector3.one);
		obj.depth = 120;
	}

	public bool IsOpenDateTime(){

		// Returns true when any stored data has op_date <= now <= ed_date, with both ends
		// inclusive. It checks step-up, ticket, rare and friend data in turn, and returns false
		// when no data is stored. GetNow is read separately for each bound.
		if(sData != null && sData.gashaRareData.op_date <= TimeUtility.GetNow() && sData.gashaRareData.ed_date >= TimeUtility.GetNow()){
			return true;
		}

		if(tData != null && tData.op_date <= TimeUtility.GetNow() && tData.ed_date >= TimeUtility.GetNow()){
			return true;
		}

		if(rData != null && rData.op_date <= TimeUtility.GetNow() && rData.ed_date >= TimeUtility.GetNow()){
			return true;
		}

		if(fData != null && fData.op_date <= TimeUtility.GetNow() && fData.ed_date >= TimeUtility.GetNow()){
			return true;
		}

		return false;
	}

	public void OnClickFriendGasha(){
		// Records the friend gasha choice in ed.selectGashaData, with its ID, the single-draw cost
		// and the player's current friend points, before um takes over. fData is only set by the
		// friend Initialize.
		ed.selectGashaData = new SelectGashaData(SelectGashaData.GashaType.Friend, (uint)fData.gasha_friend_id, (uint)fData.once_consume_num, ed.getFriendPoint);
		um.OnClickFriendGasha();
	}

	public void OnClickFriendGashaDetail(){
		// Plays the select sound at the stored SE volume, then opens the friend gasha detail web
		// view for this item's friend ID.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		SingleObject<WebViewManager>.instance.wvpm.OpenFriendGashaDetailWebview(fData.gasha_friend_id);
	}

	public void OnClickRareGashaDetail(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Works like the friend handler but uses the rare ID, which only the rare Initialize sets.
		SingleObject<WebViewManager>.instance.wvpm.OpenRareGashaDetailWebview(rData.gasha_rare_id);
	}

	public void OnClickStepUpGashaDetail(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Opens the rare detail view using the step-up data's embedded rare ID.
		SingleObject<WebViewManager>.instance.wvpm.OpenRareGashaDetailWebview(sData.gashaRareData.gasha_rare_id);
	}

	public void OnClickTicketGashaDetail(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Opens the ticket detail view by gasha_g_ticket_id.
		SingleObject<WebViewManager>.instance.wvpm.OpenTicketGashaDetailWebview(tData.gasha_g_ticket_id);
	}

	public void OnClickLeftArrow(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Moves one page left and wraps from the first page to the last: with max 4 and target 0,
		// the new target is 3. ResetMoveTime runs before SetCenterChild.
		int target = rollListAdviser.target;
		target--;
		if(target < 0){
			target = rollListAdviser.max - 1;
		}
		rollListAdviser.ResetMoveTime();
		rollListAdviser.SetCenterChild(target);
	}

	public void OnClickRightArrow(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Moves one page right and wraps past the end: with max 4 and target 3, the new target is
		// 0.
		int target = rollListAdviser.target;
		target++;
		if(target >= rollListAdviser.max){
			target = 0;
		}
		rollListAdviser.ResetMoveTime();
		rollListAdviser.SetCenterChild(target);
	}
		
	public void NewsButtonCollider(){
		// Enables and shows the news button, moved to (140, -446), when any stored data has a
		// non-zero news_id, and otherwise disables and hides it. For step-up data, the embedded
		// rare data is checked for null first.
		if((sData != null && sData.gashaRareData != null && sData.gashaRareData.news_id != 0) ||
		   (rData != null && rData.news_id != 0) ||
		   (fData != null && fData.news_id != 0) ||
		   (tData != null && tData.news_id != 0)){
			GashaNewsButton.enabled = true;
			NewsButton_Obj.SetActive(true);
			NewsButton_Obj.transform.localPosition = new Vector3(140,-446);
		}else{
			GashaNewsButton.enabled = false;
			NewsButton_Obj.SetActive(false);
		}
	}

	public void OnClickNewsDisplay(){
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		// Opens the first positive news_id in the order step-up, rare, friend, ticket. When none
		// is positive, only the sound plays.
		if((sData != null && sData.gashaRareData != null && sData.gashaRareData.news_id > 0)){
			um.OnClickHomeBanner(sData.gashaRareData.news_id);
		}else if(rData != null && rData.news_id > 0){
			um.OnClickHomeBanner(rData.news_id);
		}else if(fData != null && fData.news_id > 0){
			um.OnClickHomeBanner(fData.news_id);
		}else if(tData != null && tData.news_id > 0){
			um.OnClickHomeBanner(tData.news_id);
		}else{
			return;
		}
	}

	/// <summary>
	/// A comparison that sorts by SortNo in ascending order. A null item sorts before any non-null
	/// one, and two nulls compare equal. SortNo 5 against 99 returns a negative value.
	/// </summary>
	public static int CompareSortNo(GashaListItem a, GashaListItem b) {
		if (a == null) {
			if (b == null) {
				return 0;
			}
			else {
				return -1;
			}
		}
		else {
			if (b == null) {
				return 1;
			}
			else {
				return a.SortNo.CompareTo(b.SortNo);
			}
		}
	}

}
