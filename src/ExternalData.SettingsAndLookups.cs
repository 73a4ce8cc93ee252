/*
 * Gathers helpers on the shared ExternalData singleton that turn server masters (nm.startUpData),
 * the player's saved state (userInfo) and local resources (rm) into display text, filtered lists
 * and yes/no checks for screens. Most members check each nullable layer first and fall back to an
 * empty, zero or null result, so they can be called before player or master data is loaded. Open
 * or closed checks go through IsOpenDateTime and related helpers. Stored times are converted with
 * TimeUtility.CalcTimeDifference before they are compared with TimeUtility.GetNow. Text comes from
 * GetLanguageData keyed by language IDs. A few members change state: the gacha add-on property
 * empties itself when read, and the debug resets write userInfo back with Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{
	#region 設定・言語

	/// <summary>ボイスの音量(オプション設定)。設定がまだ無ければ 1</summary>
	public float getVoiceVolume { get { return (userInfo != null) ? userInfo.voice : 1.0f; } }

	/// <summary>今の遷移先</summary>
	public TransitMode transitParamTo { get { return (TransitMode)transitParam.to; } }

	/// <summary>
	/// ユニット詳細の背景(共通テクスチャの ID)。ガシャ結果と同じ背景を使う
	/// </summary>
	public int getUnitDetailBgTextureID { get { return UnitDetailBgTextureId; } }
	private const int UnitDetailBgTextureId = 1001;

	/// <summary>最後にアクセスした日から日付が変わった(まだ記録が無ければ変わっていない)</summary>
	public bool isNextDay
	{
		// Compares day-of-month numbers only: last access recorded as 5 and today the 6th gives
		// true. A stored 0 means nothing is recorded yet and counts as no change.
		get { return userInfo != null && userInfo.lastAccessDay != 0 && userInfo.lastAccessDay != TimeUtility.GetNow().Day; }
	}

	// 経過時間の表示に使う言語 ID({0} に数が入る)
	private const string LastTimeMinuteLangId = "last_time_minute";	// {0}分前
	private const string LastTimeHourLangId = "last_time_hour";		// {0}時間前
	private const string LastTimeDayLangId = "last_time_day";		// {0}日前
	/// <summary>これより前の日時は日付(2015-11-05 の形)で出す</summary>
	private const int LastTimeDateDays = 30;

	/// <summary>
	/// 日時から今までの経過を「xx分前」「xx時間前」「xx日前」で、古ければ日付で返す
	/// </summary>
	public string GetLastTimeText(DateTime _date)
	{
		// Elapsed time is measured from the converted date, and the same conversion is used again
		// when the date itself is printed.
		TimeSpan span = TimeUtility.GetNow() - TimeUtility.CalcTimeDifference(_date);
		// Thresholds are checked from largest to smallest, so each span lands in exactly one
		// bucket: 45 days prints the date, 3.5 days prints 3 (cast truncates), and 90 minutes
		// prints 1 hour.
		if (span.TotalDays >= LastTimeDateDays)
		{
			return TimeUtility.CalcTimeDifference(_date).ToString("yyyy-MM-dd");
		}
		if (span.TotalDays >= 1)
		{
			return string.Format(GetLanguageData(LastTimeDayLangId), (int)span.TotalDays);
		}
		if (span.TotalHours >= 1)
		{
			return string.Format(GetLanguageData(LastTimeHourLangId), (int)span.TotalHours);
		}
		// Spans under one minute, and negative spans from a future date, still show 1 because of
		// Max.
		return string.Format(GetLanguageData(LastTimeMinuteLangId), Mathf.Max(1, (int)span.TotalMinutes));
	}

	/// <summary>
	/// 定型メールの番号(PlayerParamInfo.mailMessageList の添字)を本文にする。番号でなければそのまま
	/// </summary>
	public string ConvertMailMessage(string _message)
	{
		// Null or empty input becomes an empty string rather than null.
		if (string.IsNullOrEmpty(_message)) { return string.Empty; }
		int index;
		// Treated as a template index only if it parses as an int inside the list bounds and that
		// entry is non-empty. For example, "12" with only 10 entries, or ordinary text, is
		// returned unchanged.
		if (playerParamInfo != null && int.TryParse(_message, out index) && index >= 0 && index < playerParamInfo.mailMessageList.Count
			&& !string.IsNullOrEmpty(playerParamInfo.mailMessageList[index]))
		{
			// List entries are language IDs, so they are resolved through GetLanguageData rather
			// than returned directly.
			return GetLanguageData(playerParamInfo.mailMessageList[index]);
		}
		return _message;
	}

	#endregion

	#region アイテム名

	// アイテム種類(GameConfig.PresentItemType の値)ごとの名前の言語 ID
	private const string ItemNameLangIdFormat = "item_name_{0}";
	// 期限切れで受け取れなかったプレゼントの見出し
	private const string PresentExpiredLangId = "present_expired";

	/// <summary>
	/// アイテムの表示名。キャラはユニット名、ガシャチケットと限定石は ID ごとの名前、他は種類の名前
	/// </summary>
	public string GetItemLanguage(uint _type, uint _id = 0)
	{
		// Characters, tickets and limited gems need a per-ID lookup. Every other type shares one
		// name per type.
		switch ((GameConfig.PresentItemType)_type)
		{
			case GameConfig.PresentItemType.Charactor:
				return GetLanguageData(GetUnit(_id).langId);
			case GameConfig.PresentItemType.GashaTicket:
				return GetGashaTicketName(_id);
			case GameConfig.PresentItemType.Gem_Limited:
				return GetGemLimitedName(_id);
		}
		// Builds an ID such as item_name_5 for type 5. _id is ignored on this path.
		return GetLanguageData(string.Format(ItemNameLangIdFormat, _type));
	}

	public string GetItemLanguage(Net.BoxData _boxData)
	{
		if (_boxData == null) { return string.Empty; }
		// Characters are looked up by chara_id and all other items by SeqId, which is what the
		// uint overload expects for each type.
		return GetItemLanguage(_boxData.type, (_boxData.ItemType == GameConfig.PresentItemType.Charactor) ? _boxData.chara_id : _boxData.SeqId);
	}

	/// <summary>限定石の名前</summary>
	public string GetGemLimitedName(uint _limitedId)
	{
		GemLimitedData gem = rm.gemLimitedList.Find((int)_limitedId);
		// An unknown limited-gem ID gives an empty name instead of failing.
		return (gem != null) ? GetLanguageData(gem.GetNameLangId()) : string.Empty;
	}

	/// <summary>「名前 ×数」(プレゼント詳細と同じ形)</summary>
	private string GetItemNumText(Net.BoxData _boxData)
	{
		// The middle piece is a language string placed directly before the count with no space
		// between them.
		return string.Format("{0} {1}{2}", GetItemLanguage(_boxData), GetLanguageData("common_name_463"), _boxData.num);
	}

	/// <summary>期限切れになったプレゼントを見出しの下に 1 行ずつ並べる</summary>
	public string GetItemExpireLanguage(Net.BoxData[] _expiredList)
	{
		// Puts the heading first, then one line per expired item. An empty array yields just the
		// heading.
		StringBuilder sb = new StringBuilder(GetLanguageData(PresentExpiredLangId));
		foreach (Net.BoxData data in _expiredList)
		{
			sb.Append('\n').Append(GetItemNumText(data));
		}
		return sb.ToString();
	}

	#endregion

	#region プレゼントボックス

	/// <summary>プレゼントボックスに入っている数(最後に受け取った一覧の数)</summary>
	public uint getPresentBoxCount
	{
		// Returns 0 while no box list has been loaded.
		get { return (userInfo != null && userInfo.boxListData != null) ? userInfo.boxListData.box_count : 0; }
	}

	/// <summary>番号のプレゼント(手元の一覧に無い番号は除く)</summary>
	public Net.BoxData[] GetPresent(ulong[] _boxNos)
	{
		// Returns an empty array, not null, so callers can iterate without checks.
		if (userInfo == null || userInfo.boxListData == null || userInfo.boxListData.u_box == null) { return new Net.BoxData[0]; }
		List<Net.BoxData> list = new List<Net.BoxData>();
		foreach (ulong no in _boxNos)
		{
			Net.BoxData data;
			// u_box is keyed by the box number's decimal string, so the ulong is converted before
			// lookup. Numbers not present are skipped.
			if (userInfo.boxListData.u_box.TryGetValue(no.ToString(), out data)) { list.Add(data); }
		}
		return list.ToArray();
	}

	/// <summary>
	/// 一括で受け取るプレゼントの番号と、その中身を 1 行ずつ並べた文言 (直前の受け取りで期限切れだった物は並べない)
	/// </summary>
	public GetAllPresentBoxData getAllPresentBoxList
	{
		get
		{
			GetAllPresentBoxData ret = new GetAllPresentBoxData();
			if (userInfo == null || userInfo.boxListData == null || userInfo.boxListData.u_box == null) { return ret; }
			List<string> lines = new List<string>();
			// Boxes the network manager reports as expired are still added to getList but left out
			// of the message. A null report counts as none.
			ulong[] expired = nm.GetBoxExpired() ?? new ulong[0];
			// Sorting by box_no keeps getList and the message lines in the same ascending order
			// whatever the dictionary order is.
			foreach (Net.BoxData data in userInfo.boxListData.u_box.Values.OrderBy(box => box.box_no))
			{
				ret.getList.Add(data.box_no);
				if (!expired.Contains(data.box_no)) { lines.Add(GetItemNumText(data)); }
			}
			// Joined with newlines, so one item gives no trailing break and no items give an empty
			// string.
			ret.message = string.Join("\n", lines.ToArray());
			return ret;
		}
	}

	#endregion

	#region ガシャ

	/// <summary>ガシャトップで最初に合わせるガシャ</summary>
	public int GetGashaTartgetId { get { return _gashaTartgetId; } }

	/// <summary>ガシャ画面で見せる追加報酬があるか</summary>
	public bool isGachaAddtionEventInfoData { get { return gacha_addtion_event_info != null && gacha_addtion_event_info.Count > 0; } }

	/// <summary>
	/// ガシャ画面で見せる追加報酬。見せるのは一度なので、受け取ると空になる
	/// </summary>
	public Dictionary<string, Net.EventInfoData> GachaAddtionEventInfoData
	{
		get
		{
			// Hands over the current dictionary and replaces it with a fresh empty one. A second
			// read therefore returns nothing, and isGachaAddtionEventInfoData becomes false until
			// new data is assigned.
			Dictionary<string, Net.EventInfoData> ret = gacha_addtion_event_info;
			gacha_addtion_event_info = new Dictionary<string, Net.EventInfoData>();
			return ret;
		}
	}

	public Net.GashaRareData GetRareGashaData(uint _gashaRareId)
	{
		if (nm.startUpData == null || nm.startUpData.m_gasha_rare == null) { return null; }
		// Matches on the gasha_rare_id field by scanning every value; the first match wins.
		foreach (Net.GashaRareData data in nm.startUpData.m_gasha_rare.Values)
		{
			if (data.gasha_rare_id == _gashaRareId) { return data; }
		}
		return null;
	}

	/// <summary>初回無料の残りを 1 回減らす(引けたとき)</summary>
	public void deletefirstFreeGashaCount(uint _gashaRareId)
	{
		Net.GashaRareData data = GetRareGashaData(_gashaRareId);
		// Only gachas flagged first-free are changed, and the count never drops below zero. The
		// cached master record itself is edited, so later GetRareGashaData calls for this ID see
		// the lowered count.
		if (data != null && data.first_free_flag != 0 && data.first_free_count > 0)
		{
			data.first_free_count--;
		}
	}

	private Net.GashaRareCounterEachData GetGashaRareCounter(uint _gashaRareId)
	{
		if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_gasha_rare_counter_each == null) { return null; }
		foreach (Net.GashaRareCounterEachData counter in userInfo.playerData.u_gasha_rare_counter_each.Values)
		{
			if (counter.gasha_rare_id == _gashaRareId) { return counter; }
		}
		return null;
	}

	/// <summary>回数に上限のあるガシャを、まだ上限まで引いていない</summary>
	public bool isPlayRareLimitGasha(Net.GashaRareData _data)
	{
		// A limit of 0 means unlimited.
		if (_data.continuity_count_limit == 0) { return true; }
		Net.GashaRareCounterEachData counter = GetGashaRareCounter(_data.gasha_rare_id);
		// No counter yet means the gacha was never drawn. With a limit of 10 and counter_all at 10
		// the result is false.
		return counter == null || counter.counter_all < _data.continuity_count_limit;
	}

	/// <summary>1 日 1 回のガシャを、今日はまだ引いていない</summary>
	public bool isPlayRareDayliyGasha(Net.GashaRareData _data)
	{
		Net.GashaRareCounterEachData counter = GetGashaRareCounter(_data.gasha_rare_id);
		if (counter == null) { return true; }
		// A counter last updated on an earlier date counts as reset whatever counter_daily holds.
		// On the same date the gacha is playable only while counter_daily is 0.
		return TimeUtility.CalcTimeDifference(counter.up_date).Date != TimeUtility.GetNow().Date || counter.counter_daily < 1;
	}

	public Net.GashaUserStepupData GetGashaUserStepupData(ushort _gashaStepupId)
	{
		Net.GashaUserStepupData data;
		if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_gasha_stepup == null) { return null; }
		// Stepup records are keyed by the ID as a string.
		return userInfo.playerData.u_gasha_stepup.TryGetValue(_gashaStepupId.ToString(), out data) ? data : null;
	}

	/// <summary>ガシャチケットの所持数</summary>
	public uint GetGashaTicketPossess(uint _ticketId)
	{
		if (userInfo == null || userInfo.playerData == null) { return 0; }
		// The first record with this ticket ID wins. No record means 0 owned.
		foreach (Net.GashaTicketPossessData data in userInfo.playerData.GetGashaTicketPossessDatas())
		{
			if (data.g_ticket_id == _ticketId) { return data.g_ticket_num; }
		}
		return 0;
	}

	/// <summary>
	/// _now に開催中で、どれかのチケットを 1 回分以上持っているチケットガシャ(並び順)
	/// </summary>
	public Net.GashaTicketOpenData[] GetOpenTicketGasha(DateTime _now)
	{
		if (nm.startUpData == null || nm.startUpData.m_gasha_g_ticket == null) { return new Net.GashaTicketOpenData[0]; }
		// A gacha is listed when it is open at _now and at least one sheet's ticket cost is
		// covered. For example, owning 4 of a ticket whose sheet needs 5 does not count for that
		// sheet.
		return nm.startUpData.m_gasha_g_ticket.Values
			.Where(data => IsOpenDateTime(data.op_date, data.ed_date, _now)
				&& data.GetSheets().Any(sheet => GetGashaTicketPossess(sheet.type_g_ticket_id) >= sheet.type_once_consume_num))
			.OrderBy(data => data.sort_no)
			.ToArray();
	}

	public bool IsExistOpenTicketGasha(DateTime _now)
	{
		// Builds the whole filtered, sorted array just to test whether it is empty.
		return GetOpenTicketGasha(_now).Length > 0;
	}

	#endregion

	#region バナー・お知らせ・説明文・ヘルプ

	/// <summary>ID のバナー(無ければ null)</summary>
	public Net.BannerData GetBannerData(ushort _bannerId)
	{
		if (nm.startUpData == null || nm.startUpData.m_banner == null) { return null; }
		foreach (Net.BannerData data in nm.startUpData.m_banner.Values)
		{
			if (data.banner_id == _bannerId) { return data; }
		}
		return null;
	}

	/// <summary>区分のバナーのうち今出せるもの(ソート番号順)</summary>
	public List<Net.BannerData> GetDivisionBannsers(GameConfig.BannerType _type)
	{
		List<Net.BannerData> list = new List<Net.BannerData>();
		if (nm.startUpData == null || nm.startUpData.m_banner == null) { return list; }
		foreach (Net.BannerData data in nm.startUpData.m_banner.Values)
		{
			if (data.banner_division != (ushort)_type) { continue; }
			// Home banners use their own rule. Other banners must pass the comeback restriction,
			// weekday, hour window and date range together; a flag of 0 means shown to everyone.
			bool isOpen = (_type == GameConfig.BannerType.Home) ? IsOpenHomeBanner(data)
				: (data.comeback_limit_flag == 0 || isComebackUser) && IsOpenWeek(data) && IsOpenHours(data) && IsOpenDateTime(data.op_date, data.ed_date);
			if (isOpen) { list.Add(data); }
		}
		// Sorted ascending by sort_no after filtering, so 3, 1, 2 become 1, 2, 3.
		list.Sort((a, b) => a.sort_no.CompareTo(b.sort_no));
		return list;
	}

	/// <summary>
	/// 画面(遷移先)のお知らせのうち今開催中のもの。お知らせの URL が遷移先を指す
	/// </summary>
	public Net.NewsData GetNewsData(uint _transitMode)
	{
		if (nm.startUpData == null || nm.startUpData.m_news == null) { return null; }
		foreach (Net.NewsData data in nm.startUpData.m_news.Values)
		{
			// News without a URL cannot point at a screen, so it is skipped along with news
			// outside its period.
			if (string.IsNullOrEmpty(data.url) || !IsOpenDateTime(data.op_date, data.ed_date)) { continue; }
			// The URL is parsed as a scene-jump parameter and compared by destination. The first
			// open match in dictionary order is returned.
			TransitParam param = TransitParam.GetSceneJumpParam(data.url);
			if (param != null && param.to == _transitMode) { return data; }
		}
		return null;
	}

	/// <summary>画面のお知らせ ID(無ければ 0)</summary>
	public int GetNewsId(uint _transitMode)
	{
		Net.NewsData data = GetNewsData(_transitMode);
		return (data != null) ? data.news_id : 0;
	}

	/// <summary>お知らせが開催期間中</summary>
	public bool IsNewsOpen(int _newsId)
	{
		if (nm.startUpData == null || nm.startUpData.m_news == null) { return false; }
		// True if any entry with this ID is open, even when other entries with the same ID are
		// closed.
		return nm.startUpData.m_news.Values.Any(data => data.news_id == _newsId && IsOpenDateTime(data.op_date, data.ed_date));
	}

	/// <summary>サーバーから届いた説明文(言語 ID で引く)。無ければ空</summary>
	public string GetDescriptionDataText(string _langId)
	{
		if (nm.startUpData == null || nm.startUpData.m_description == null) { return string.Empty; }
		foreach (Net.DescriptionData data in nm.startUpData.m_description.Values)
		{
			// Compares the id field against the language ID and returns that entry's ls text.
			if (data.id == _langId) { return data.ls; }
		}
		return string.Empty;
	}

	/// <summary>
	/// 説明文を出してよい。開放情報がある説明文はその期間だけ、無いものはいつでも
	/// </summary>
	public bool IsDescriptionOpen(int _descriptionId)
	{
		// Without any open-period masters, every description counts as open.
		if (nm.startUpData == null || nm.startUpData.m_description_open == null) { return true; }
		List<Net.DescriptionOpenData> opens = nm.startUpData.m_description_open.Values.Where(data => data.description_open_id == _descriptionId).ToList();
		// Descriptions with no open entries are always shown. When there are several entries, any
		// one open period is enough.
		return opens.Count == 0 || opens.Any(data => IsOpenDateTime(data.op_date, data.ed_date));
	}

	/// <summary>選ばれているヘルプ(メイン番号・サブ番号)の項目</summary>
	public HelpSubDirectory GetHelpSubData()
	{
		HomeHelpData2 helpData = rm.homeHelpData.GetHelpData2;
		// Depends on selectHelpMainIndex and selectHelpSubIndex being set beforehand to a valid
		// main and sub entry.
		return helpData.GetData(selectHelpMainIndex).GetDirectoryData(selectHelpSubIndex);
	}

	#endregion

	#region チュートリアル

	/// <summary>今の進行度の次の手順へ</summary>
	public void NextLocalTutorial()
	{
		// Stops at currentTutorialList.Count, so the index can rest one past the last step but
		// never beyond it.
		if (tutorialIndex < currentTutorialList.Count) { tutorialIndex++; }
	}

	#endregion

	#region ステージ

	/// <summary>ステージのクリア報酬(巻物)の集計</summary>
	public class RewardJewelInfo
	{
		public int groupCount;	// 報酬のあるミッションの数
		public int jewelNow;	// クリア済みで得た数
		public int jewelTotal;	// 全部クリアすると得られる数
	}

	/// <summary>
	/// Missions without a reward entry are skipped and not counted. Example: A (3, cleared), B (5,
	/// not cleared) and C (no reward) give groupCount 2, jewelNow 3, jewelTotal 8.
	/// </summary>
	public RewardJewelInfo GetRewardJewelInfo(List<uint> _missionList)
	{
		RewardJewelInfo info = new RewardJewelInfo();
		foreach (uint missionId in _missionList)
		{
			RewardJewelDataList.RewardJewelData reward = rewardJewelDataList.Find(missionId);
			if (reward == null) { continue; }
			info.groupCount++;
			info.jewelTotal += reward.jewel;
			if (IsClearMission(missionId)) { info.jewelNow += reward.jewel; }
		}
		return info;
	}

	private bool IsClearMission(uint _missionId)
	{
		if (userInfo == null || userInfo.playerData == null || userInfo.playerData.u_mission == null) { return false; }
		// A mission counts as cleared when any of the player's records for it has a nonzero
		// clear_flag.
		return userInfo.playerData.u_mission.Values.Any(data => data.mission_id == _missionId && data.clear_flag != 0);
	}

	#endregion

	#region 連携スキル

	/// <summary>
	/// 連携スキルの相手になるユニットを _units から選ぶ。
	/// stateType がユニットのどの値を見るか(Attribute:属性, Affiliation:所属, Rarity:レア度。
	/// Range は距離の条件なのでバトル側で見る。ここではどのユニットも当てはまる)、stateParam が相手の値(0 は空き)。
	/// limited が And なら値がすべて揃ったとき、Or なら合うものがあればそのユニットを返し、Not は値を持たないユニットを返す
	/// </summary>
	public Unit[] ConnectSkillMatch(ConnectSkill _skill, Unit[] _units)
	{
		if (_skill == null || _units == null) { return new Unit[0]; }
		// Null slots are removed first, so every branch below, including the early return, yields
		// only real units.
		Unit[] units = _units.Where(unit => unit != null).ToArray();
		// Zero or negative parameters are dropped as empty slots.
		List<int> values = _skill.stateParam.Where(value => value > 0).ToList();
		// With no values set there is no condition, so every unit matches.
		if (_skill.stateType == (int)CommonSkillConfig.StateType.Range || values.Count == 0) { return units; }

		Func<Unit, int, bool> isMatch = (unit, value) =>
		{
			switch ((CommonSkillConfig.StateType)_skill.stateType)
			{
				// Checks both attribute fields, so a dual-attribute unit matches either value.
				case CommonSkillConfig.StateType.Attribute:		return unit.attr == value || unit.attr2 == value;
				case CommonSkillConfig.StateType.Affiliation:	return unit.charaTypes.Contains((uint)value);
				case CommonSkillConfig.StateType.Rarity:		return unit.rare == value;
			}
			// Unknown state types never match.
			return false;
		};

		switch ((CommonSkillConfig.LimitedType)_skill.limited)
		{
			case CommonSkillConfig.LimitedType.Not:
				// Not keeps only the units that match none of the values.
				return units.Where(unit => !values.Any(value => isMatch(unit, value))).ToArray();
			case CommonSkillConfig.LimitedType.And:
				// And requires each value to be covered by some unit in the whole set, not all
				// values by one unit. For example, values {1, 2} with one unit of attribute 1 and
				// one of attribute 2 passes, and both units are returned below.
				if (!values.All(value => units.Any(unit => isMatch(unit, value)))) { return new Unit[0]; }
				break;
		}
		// Or, And after its check, and unknown limited types all return the units that match at
		// least one value.
		return units.Where(unit => values.Any(value => isMatch(unit, value))).ToArray();
	}

	public Unit[] ConnectSkillMatch(uint _connectSkillId, Unit[] _units)
	{
		// If the lookup yields null, the overload returns an empty array.
		return ConnectSkillMatch(GetConnectSkillData(_connectSkillId), _units);
	}

	#endregion

	#region デバッグ

	/// <summary>素材として売ったときのコイン(レベル 1 ごとに合成と同じ額)</summary>
	public uint GetSellCoin(List<ulong> _charaNos)
	{
		uint coin = 0;
		foreach (ulong charaNo in _charaNos)
		{
			Net.CharaData charaData = GetPlayerCharaData(charaNo);
			// Each character adds its level times mixRingPerLevel, so levels 10 and 5 at 30 per
			// level give 450. Numbers with no character data add nothing.
			if (charaData != null) { coin += charaData.chara_level * (uint)playerParamInfo.mixRingPerLevel; }
		}
		return coin;
	}

	/// <summary>初心者アチーブメントを見たことを忘れる</summary>
	public void ResetBeginnerAchievement()
	{
		// Resets the in-memory popup state and the saved flag, then clears the new markers, and
		// persists everything once.
		beginnerPopupState = AchievementPopupState.before;
		userInfo.isBeginnerAchievement = false;
		userInfo.ClearNewBeginner();
		userInfo.Save();
	}

	/// <summary>アチーブメントを始めたときのランクの記録を消す</summary>
	public void ResetStartAchievementRank()
	{
		userInfo.DebugResetStartAchievementRank();
		// Saves right away so the cleared record survives a restart.
		userInfo.Save();
	}

	/// <summary>利用規約に同意した記録を消す</summary>
	public void ResetRuleViewData()
	{
		userInfo.DebugResetRuleViewData();
		// Saves right away so the cleared agreement survives a restart.
		userInfo.Save();
	}

	#endregion
}
