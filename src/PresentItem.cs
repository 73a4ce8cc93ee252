/*
 * Fills one row that shows either a gift box entry or a reward entry, switching between two child
 * groups. Awake builds the unit and item icon objects once, and caches a label string. SetState
 * shows a BoxData with its title, received time and one icon, and leaves the row touchable.
 * SetRewardItem shows the first positive reward kind in a fixed order with one icon and a count
 * text, and turns touch off. SetArenaFloorRewardItem runs SetRewardItem and then fills the floor,
 * point and completion parts.
 */
using UnityEngine;

/// <summary>
/// プレゼントアイテムの表示を担ってるコンポーネント
/// </summary>
public class PresentItem : LanguageUtil
{
	public GameObject unitIconAnchor;
	public GameObject presentItemIconAnchor;
	public GameObject unitIconPrefab;
	public GameObject unitIconTexturePrefab;
	private UnitIconBase unitIconBase;
	public GameObject presentItemIconPrefab;
	private PresentIconBase presentItemIconBase;

	public BoxCollider itemCollider;
	public GameObject presentContents;		// プレゼント関連オブジェクトの親object (プレゼント一覧、プレゼントBOXで使う)
	public UILabel presentName;				// プレゼント名
	public UILabel presentDateTimeValue;	// プレゼント受信日時の数値

	public GameObject rewardContents;			// 移動報酬関連オブジェクトの親object
	public UILabel floorValueLabel;				// 階数
	public UILabel floorUnitLabel;				// 階
	public UILabel rewardValueLabel;			// 報酬文言 例：ジュエル×30
	public GameObject needPoint;				// 必要賞アプト値 関連オブジェクトの親object
    public UILabel pointValueLabel;				// 必要賞アプト値
	public GameObject completeIcon;				// 踏破済みアイコン
	public GameObject feature;					// フィーチャー報酬Icon

	/// <summary>
	/// Cached in Awake and reused by the jewel and ticket texts.
	/// </summary>
	string multiplySymbol;

	/// <summary>
	/// Must run before SetState or SetRewardItem, which drive the icon objects created here: a unit
	/// icon with its texture child, and an item icon.
	/// </summary>
	public void Awake()
	{
		// unitIcon
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, unitIconAnchor.transform);
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);

		// presentItemIcon
		presentItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemIconPrefab, presentItemIconAnchor.transform);

		multiplySymbol = ed.GetLanguageData("common_name_463"); // NGUIフォントの、×（乗算）記号
	}

	public void SetState(
		Net.BoxData _boxData
		)
	{
		// Both icon anchors are hidden first; each branch below then turns on exactly one.
		DisableItemIcon();

		// ----------------
		presentContents.SetActive(true);
		rewardContents.SetActive(false);
		// ----------------

		itemCollider.enabled = true;
		// The row title is the entry's message_title as given.
		presentName.text = _boxData.message_title;

		// 受信日時の数値
		string st = ed.GetLastTimeText(_boxData.in_date); // xxx時間前　xxx日前　2015-11-05

		// 「－」が含まれているときは2015-11-05形式なので受信日表示は空文字
		presentDateTimeValue.text = (st.IndexOf("-") < 0) ? st : string.Empty;

		// ユニットの時はユニットアイコン
		if (_boxData.type == 1)
		{
			unitIconAnchor.SetActive(true);
			// Unlike the confirm dialog, this row icon hides the face feature.
			unitIconBase.EditUnitData(
				isActive                : true
				, isSetOnly               : true
				, isDisplayLeaderIcon     : false
				, unitData                : _boxData
				, is_display_num          : false
				, is_display_face_feature : false
				, sortType				  : InfiniteScrollItemBase.SortType.None
			);
		}
		// アイテムの時は素材アイコン
		else
		{
			presentItemIconAnchor.SetActive(true);
			presentItemIconBase.EditItemData(_boxData);
		}
	}

	/// <summary>
	/// SetRewardItem runs first so the row is reset and shows the reward icon before the floor
	/// details are added.
	/// </summary>
	public void SetArenaFloorRewardItem(
		InfiniteScrollRewardFloorListItem.FloorReward floorReward
	)
	{
		SetRewardItem(floorReward);

		// アプト
		floorValueLabel.text = floorReward.floor.ToString();
        pointValueLabel.text = floorReward.apt.ToString();
		// The floor counts as complete when it is at or below the player's floor count: floor 5
		// with a count of 5 shows the icon, and floor 6 hides it.
		bool isCompleted = floorReward.floor <= (long)ed.getPlayerPvPFloorCount;
		completeIcon.SetActive(isCompleted);
		feature.SetActive(floorReward.feature);
	}

	/// <summary>
	/// Only the first kind with a positive amount is shown, in the order jewel, coin, fp, normal,
	/// rare and special gem, limited gem, ticket, unit. For example, a jewel amount of 30 and a
	/// coin amount of 100 shows only the jewels. If none matches, both icons stay hidden and
	/// rewardValueLabel keeps its previous text.
	/// </summary>
	public void SetRewardItem(
		RewardCommon reward
	)
	{
		DisableItemIcon();

		// ----------------
		presentContents.SetActive(false);
		rewardContents.SetActive(true);
		// ----------------

		// 報酬タイプにより文言を変更する( プレゼントと同じ  )
		itemCollider.enabled = false; // タッチイベントを受けない

		if (reward.jewel > 0)
		{
			presentItemIconAnchor.SetActive(true);
			presentItemIconBase.EditItemData(GameConfig.PresentItemType.Jewel);
			// Jewel text: the item name, a space, the cached symbol, then the amount.
			rewardValueLabel.text = string.Format("{0} {1}{2}", ed.GetItemLanguage(2u, 0u), multiplySymbol, reward.jewel);
		}
		else if (reward.coin > 0)
		{
			presentItemIconAnchor.SetActive(true);
			presentItemIconBase.EditItemData(GameConfig.PresentItemType.Coin);
			// Coin text puts the amount first, with the name directly after and no space between
			// them.
			rewardValueLabel.text = string.Format("{0}{1}", reward.coin, ed.GetItemLanguage(6u, 0u));
		}
		else if(reward.fp > 0)
		{
			presentItemIconAnchor.SetActive(true);
			presentItemIconBase.EditItemData(GameConfig.PresentItemType.FriendPoint);
			// The friend point and gem texts use the name, a space, the amount, then a unit word
			// from the language data.
			rewardValueLabel.text = string.Format("{0} {1}{2}", ed.GetItemLanguage(7u, 0u), reward.fp, ed.GetLanguageData("common_name_80")); // fp
		}
		else if (reward.gemNormal > 0)
		{
			presentItemIconAnchor.SetActive(true);
			presentItemIconBase.EditItemData(GameConfig.PresentItemType.Gem);
			rewardValueLabel.text = string.Format("{0} {1}{2}", ed.GetItemLanguage(3u, 0u), reward.gemNormal, ed.GetLanguageData("common_name_379")); // 本
		}
		else if (reward.gemRare > 0)
		{
			presentItemIconAnchor.SetActive(true);
			presentItemIconBase.EditItemData(GameConfig.PresentItemType.Gem_Rare);
			rewardValueLabel.text = string.Format("{0} {1}{2}", ed.GetItemLanguage(4u, 0u), reward.gemRare, ed.GetLanguageData("common_name_379")); // 本
		}
		else if (reward.gemSpecial > 0)
		{
			presentItemIconAnchor.SetActive(true);
			presentItemIconBase.EditItemData(GameConfig.PresentItemType.Gem_Special);
			rewardValueLabel.text = string.Format("{0} {1}{2}", ed.GetItemLanguage(5u, 0u), reward.gemSpecial, ed.GetLanguageData("common_name_379")); // 本
		}
		else if(reward.gem_limited_num > 0)
		{
			presentItemIconAnchor.SetActive(true);
			// The limited gem's id picks both its icon and its language name.
			presentItemIconBase.EditItemData(new PresentItemData(GameConfig.PresentItemType.Gem_Limited, reward.gem_limited_id));
			rewardValueLabel.text = string.Format("{0} {1}{2}", ed.GetItemLanguage(9u, reward.gem_limited_id), reward.gem_limited_num, ed.GetLanguageData("common_name_379")); // 本
		}
		else if(reward.g_ticket_id > 0)
		{
			presentItemIconAnchor.SetActive(true);
			// Tickets are shown when g_ticket_id is positive, whatever g_ticket_num holds.
			presentItemIconBase.EditItemData(new PresentItemData(GameConfig.PresentItemType.GashaTicket, reward.g_ticket_id));
			// ガシャチケットは種類で表示が異なるため、事前に取得しておいた文言を使用する
			rewardValueLabel.text = string.Format("{0} {1}{2}", ed.GetGashaTicketName(reward.g_ticket_id), multiplySymbol, reward.g_ticket_num); // ○○チケット×1
		}
		else if (reward.units != null && reward.units.Length > 0 && reward.units[0].unitId > 0)
		{
			// 称号、章ユニット、キャッストオフを除く、１体サーバーで指定している物を表示
			var charaData = new Net.CharaData();
			// Only the first unit in the array is shown, and only when its unitId is positive; its
			// stats are cast to uint for the icon's CharaData.
			charaData.chara_id      = reward.units[0].unitId;
			charaData.chara_level   = reward.units[0].unitLv;
			charaData.ability_count = (uint)reward.units[0].ability;
			charaData.plus_a        = (uint)reward.units[0].plus_a;
			charaData.plus_d        = (uint)reward.units[0].plus_d;
			charaData.plus_s        = (uint)reward.units[0].plus_s;
			charaData.luck 			= (uint)reward.units[0].luck;

			unitIconAnchor.SetActive(true);
			unitIconBase.EditUnitData(
				isActive                : true
				, isSetOnly               : true
				, isDisplayLeaderIcon     : false
				, unitData                : charaData
				, is_display_num          : false
				, is_display_face_feature : false
				, sortType				  : InfiniteScrollItemBase.SortType.None
				, friendData              : null
				, frontUnit               : null
				, num                     : 1
			);
			// ユニット名を取得
			var unit = ed.GetUnit(charaData.chara_id);
			// The text is the unit's name, a space, the common_name_463 text, then unitNum.
			rewardValueLabel.text = string.Format("{0} {1}{2}", ed.GetLanguageData(unit.langId), ed.GetLanguageData("common_name_463"), reward.units[0].unitNum, string.Empty);
		}
	}

	/// <summary>
	/// Used by both setters so that the icon from a previous use of this row never stays visible.
	/// </summary>
	void DisableItemIcon()
	{
		unitIconAnchor.SetActive(false);
		presentItemIconAnchor.SetActive(false);
	}
}
