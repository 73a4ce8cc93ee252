/*
 * Fills one reward card in the league reward lists, where league, title and ranking rewards all go
 * through one routine that picks up to four reward entries and sizes the window around them. Awake
 * builds a fixed pool of four unit icons and four present icons. Each fill first parks every icon
 * under the disabled anchor, then moves the needed ones back under the enabled anchor by slot
 * index. The same slot index selects the text label, so an entry's icon and label always share an
 * index. After the entries, the title-point and subtitle blocks are toggled by reward type and the
 * frame height is recomputed.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueRewardItem : LanguageUtil {

	/// <summary>
	/// ユニットアイコンのプレハブ.
	/// </summary>
	public GameObject unitIconBasePrefab;

	/// <summary>
	/// ユニットアイコンテクスチャのプレハブ.
	/// </summary>
	public GameObject unitIconTexturePrefab;

	/// <summary>
	/// アイテムアイコンのプレハブ.
	/// </summary>
	public GameObject unitPresentIconBasePrefab;

	/// <summary>
	/// フレームバッジのプレハブ.
	/// </summary>
	public GameObject leagueRankingFrameBadgePrefab;
	
	/// <summary>
	/// フレーム用バッジ処理クラス.
	/// </summary>
	public LeagueRankingFrameBadge leagueRankingFrameBadge;

	/// <summary>
	/// ベースアンカー.
	/// </summary>
	public Transform rewardIconAnchor;

	/// <summary>
	/// グリッド.
	/// </summary>
	public UIGrid grid;
	
	/// <summary>
	/// 有効な報酬アイコン親アンカー.
	/// </summary>
	public Transform enabledRewardIconAnchor;

	/// <summary>
	/// 無効な報酬アイコン親アンカー.
	/// </summary>
	public Transform disabledRewardIconAnchor;

	/// <summary>
	/// 報酬ラベルアンカー.
	/// </summary>
	public Transform rewardLabelAnchor;

	/// <summary>
	/// 報酬ベーブハラベル.
	/// </summary>
	public UILabel rewardValue;

	/// <summary>
	/// 報酬ラベル.
	/// </summary>
	public GameObject[] rewardItemLabels;

	/// <summary>
	/// 報酬ラベル.
	/// </summary>
	public UILabel[] rewardItemName;

	/// <summary>
	/// タイトルポイントアンカー.
	/// </summary>
	public Transform titlePointAnchor;

	/// <summary>
	/// タイトルポイントラベル.
	/// </summary>
	public UILabel titlePointValue;

	/// <summary>
	/// サブタイトルアンカー.
	/// </summary>
	public Transform subTitleAnchor;

	/// <summary>
	/// ウィンドウフレームのスプライト.
	/// </summary>
	public UISprite windowFrame;

	/// <summary>
	/// ウィンドウ背景のスプライト.
	/// </summary>
	public UISprite windowBg;

	/// <summary>
	/// 左側角パーツのTransform.
	/// </summary>
	public Transform leftParts;

	/// <summary>
	/// 右側角パーツのTransform.
	/// </summary>
	public Transform rightParts;

	/// <summary>
	/// Base sizes for SetWindowHeight: the extra height is added to both sprite heights and
	/// subtracted from the corner parts' Y, which starts at PARTS_POSITION.
	/// </summary>
	private const int FRAME_BASE_HEIGHT = 240;
	private const int BG_BASE_HEIGHT = 220;
	private const float PARTS_POSITION = -8.0f;

	/// <summary>
	/// REWARD_OFFSET is the height of one reward row. The other two are the extra heights of the
	/// title-point and subtitle blocks, and they are also used as downward Y shifts for the
	/// anchors.
	/// </summary>
	private const int REWARD_OFFSET = 30;
	private const int TITLE_POINT_HEIGHT = 70;
	private const int SUBTITLE_HEIGHT = 80;

	/// <summary>
	/// ユニットアイコンのリスト.
	/// </summary>
	private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();

	/// <summary>
	/// アイテムアイコンのリスト.
	/// </summary>
	private List<PresentIconBase> presentIconBases = new List<PresentIconBase>();

	/// <summary>
	/// Builds a pool of four unit icons and four present icons to match the four label slots. Later
	/// fills only reactivate and reparent these icons and never create more.
	/// </summary>
	public void Awake() {

		// ユニットアイコンの生成
		for (int i = 0; i < 4; ++i) {
			var iconBase = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab, this.enabledRewardIconAnchor);
			// Each unit icon gets its own texture child, assigned as its iconTexture.
			iconBase.iconTexture = ResourceManager.CreateObject<UITexture> (this.unitIconTexturePrefab, iconBase.transform);
			this.unitIconBases.Add(iconBase);
		}

		// アイテムアイコンの生成
		for (int i = 0; i < 4; ++i) {
			var iconBase = ResourceManager.CreateObject<PresentIconBase>(this.unitPresentIconBasePrefab, this.enabledRewardIconAnchor);
			this.presentIconBases.Add(iconBase);
		}
	}

	/// <summary>
	/// リーグ報酬アイテムの設置.
	/// </summary>
	/// <param name="reward">リーグ報酬情報.</param>
	public void SetLeagueRewardItem(InfiniteScrollLeagueLeagueRewardListItem.LeagueLeagueReward reward) {
		// The three public setters differ only in the RewardType they pass, which decides the
		// value label format and which extra blocks are shown.
		SetRewardItem(ExternalData.LeagueRewardInfo.RewardType.League, reward);
	}

	/// <summary>
	/// 称号報酬アイテムの設置.
	/// </summary>
	/// <param name="reward">称号報酬情報</param>
	public void SetTitleRewardItem(InfiniteScrollLeagueTitleRewardListItem.LeagueTitleReward reward) {
		SetRewardItem(ExternalData.LeagueRewardInfo.RewardType.Title, reward);
	}

	/// <summary>
	/// ランキング報酬アイテムの設置.
	/// </summary>
	/// <param name="reward">ランキング報酬情報</param>
	public void SetRankingRewardItem(InfiniteScrollLeagueRankingRewardListItem.LeagueRankingReward reward) {
		SetRewardItem(ExternalData.LeagueRewardInfo.RewardType.Ranking, reward);
	}

	/// <summary>
	/// 報酬アイテムの設置.
	/// </summary>
	/// <param name="rewardType">報酬種類</param>
	/// <param name="reward">リーグ報酬情報</param>
	private void SetRewardItem(ExternalData.LeagueRewardInfo.RewardType rewardType, InfiniteScrollLeagueRewardListItemBase.LeagueRewardBase reward) {
		// 報酬アイコンのリセット.
		ResetRewardIcon();

		// 報酬値の設置.
		if(rewardType == ExternalData.LeagueRewardInfo.RewardType.Ranking || rewardType != ExternalData.LeagueRewardInfo.RewardType.Title){
			// Every type except Title puts the name through the common_name_423 format, while
			// Title rewards show the name as it is.
			this.rewardValue.text = string.Format( ed.GetLanguageData("common_name_423") , reward.name );
		}else{
			this.rewardValue.text = reward.name;
		}


		// ワンアイテムが最大のアイコン表示を超えないように管理する.
		bool isGetJewel			= false;
		// One flag per reward category, so each category fills slots in at most one pass.
		bool isGetCoin			= false;
		bool isGetFp			= false;
		bool isGetGemNormal		= false;
		bool isGetGemRare		= false;
		bool isGetGemSpecial	= false;
		bool isGetFrame	= false;
		bool isGetGashaTicket	= false;
		bool isGetUnit			= false;

		// アイテム数
		int itemNum = 0;

		// キャラ枚数
		int unitIndex = 0;

		// 初期化.
		for (int i = 0; i < 4; i++) {
			// All four labels start hidden, and SetRewardText shows only the slots that are used.
			this.rewardItemLabels[i].SetActive(false);
		}

		// Each pass takes the first category, in branch order, that has a value and has not been
		// used yet: units, gacha ticket, jewel, gems from ☆4 down to ☆2, coin, FP, then frame. For
		// example, jewel 100 and coin 500 with no units put jewel in slot 0 and coin in slot 1,
		// and passes 2 and 3 find nothing. Because there are only four passes, later non-zero
		// categories can be left out.
		for (int i = 0; i < 4; ++i) {
			if (itemNum >= 4) {
				break;
			}

			// Only the first units entry decides whether units are tried, since unitIndex is still
			// 0 at this point. The inner loop can then fill several slots at once: it skips zero
			// ids and units that GetUnit cannot find, and it stops at four.
			if (isGetUnit == false && reward.units[unitIndex].unitId != 0) {
				foreach (var _unit in reward.units) {
					if (itemNum >= 4) {
						break;
					}

					if (_unit.unitId == 0) {
						continue;
					}

					var unit = ed.GetUnit(_unit.unitId, GameConfig.BattleMode.Normal);

					if (unit != null) {
						// ユニットアイコン.
						this.SetRewardUnitIcon(itemNum, _unit);

						// ラベル文言（ユニット名＋数）.
						this.SetRewardText(itemNum, this.ed.GetLanguageData(unit.langId), _unit.unitNum);

						// インクリメント.
						unitIndex++;
						itemNum++;
					}
				}
				// Set even when no unit was found, so units are tried in one pass only.
				isGetUnit = true;
			}else if (isGetGashaTicket == false && reward.g_ticket_id > 0){
				//ガシャチケット.プレゼント内アイコンを使用.
				// アイコン.
				// ガチャチケットはIDが１種類、Numが複数もつ。
				this.SetRewardPresentIcon(itemNum, reward.g_ticket_id, GameConfig.PresentItemType.GashaTicket);

				// The ticket count is cast to int for the label text.
				this.SetRewardText(itemNum,ed.GetGashaTicketName(reward.g_ticket_id), (int)reward.g_ticket_num);

				// インクリメント.
				isGetGashaTicket = true;
				itemNum++;
			} else if (isGetJewel == false && reward.jewel > 0) {
				// 石.
				this.SetRewardPresentIcon(itemNum, 2u, GameConfig.PresentItemType.Jewel);

				// Each fixed-id branch passes the same id to the icon and to GetItemLanguage, so
				// the icon and the name stay in step.
				this.SetRewardText(itemNum, ed.GetItemLanguage(2u, 0u), reward.jewel);

				// インクリメント.
				isGetJewel = true;
				itemNum++;
			} else if (isGetGemSpecial == false && reward.gemSpecial > 0) {
				// ジェム（☆4）.
				this.SetRewardPresentIcon(itemNum, 5u, GameConfig.PresentItemType.Gem_Special);

				this.SetRewardText(itemNum, ed.GetItemLanguage(5u, 0u), reward.gemSpecial);

				// インクリメント.
				isGetGemSpecial = true;
				itemNum++;
			} else if (isGetGemRare == false && reward.gemRare > 0) {
				// ジェム（☆3）.
				this.SetRewardPresentIcon(itemNum, 4u, GameConfig.PresentItemType.Gem_Rare);

				this.SetRewardText(itemNum, ed.GetItemLanguage(4u, 0u), reward.gemRare);

				// インクリメント.
				isGetGemRare = true;
				itemNum++;
			} else if (isGetGemNormal == false && reward.gemNormal > 0) {
				// ジェム（☆2）.
				this.SetRewardPresentIcon(itemNum, 3u, GameConfig.PresentItemType.Gem);

				this.SetRewardText(itemNum, ed.GetItemLanguage(3u, 0u), reward.gemNormal);

				// インクリメント.
				isGetGemNormal = true;
				itemNum++;
			} else if (isGetCoin == false && reward.coin > 0) {
				// コイン.
				this.SetRewardPresentIcon(itemNum, 6u, GameConfig.PresentItemType.Coin);

				// ラベル文言（アイテム名＋数）.
				this.SetRewardText(itemNum, ed.GetItemLanguage(6u, 0u), reward.coin);

				// インクリメント.
				isGetCoin = true;
				itemNum++;
			} else if (isGetFp == false && reward.fp > 0) {
				// FP.
				this.SetRewardPresentIcon(itemNum, 7u, GameConfig.PresentItemType.FriendPoint);

				this.SetRewardText(itemNum, ed.GetItemLanguage(7u, 0u), reward.fp);

				// インクリメント.
				isGetFp = true;
				itemNum++;
			} else if (isGetFrame == false && reward.frame_id > 0) {
				// FRAME.
				this.SetRewardPresentIcon(itemNum, reward.frame_id);

				uint _id = reward.frame_id;
				// Frame ids missing from leagueRankingFrameNameList fall back to the name stored
				// under key 0, while the icon still uses the real frame id.
				if(! GameConfig.leagueRankingFrameNameList.ContainsKey(_id)){
					//存在しない場合は仮で０を参照
					_id = 0;
				}
					// The frame overload of SetRewardText always shows a count of 1.
					this.SetRewardText(itemNum, ed.GetLanguageData(GameConfig.leagueRankingFrameNameList[_id]));

				isGetFrame = true;
				itemNum++;
			}
		}

		// ラベルアンカーの位置と背景サイズ.
		{
			bool enabledTitlePoint = false;
			bool enabledSubTitle = false;
			// League sets neither flag, Title sets only the title point and Ranking sets only the
			// subtitle, so both are never on at once.
			switch (rewardType) {
				case ExternalData.LeagueRewardInfo.RewardType.Title:
					enabledTitlePoint = true;
					break;
				case ExternalData.LeagueRewardInfo.RewardType.Ranking:
					enabledSubTitle = true;
					break;
			}
			this.titlePointAnchor.gameObject.SetActive(enabledTitlePoint);
			this.subTitleAnchor.gameObject.SetActive(enabledSubTitle);

			var iconOffsetValue = enabledTitlePoint ? -TITLE_POINT_HEIGHT : 0;
			var subtitleOffsetValue = enabledSubTitle ? -SUBTITLE_HEIGHT : 0;

			// The icon row and the subtitle move down 70 when the title point is shown. The label
			// block moves down 70 for Title and 80 for Ranking, and stays at 0 for League.
			this.rewardIconAnchor.localPosition = this.rewardIconAnchor.localPosition.SetY(iconOffsetValue);
			this.subTitleAnchor.localPosition = this.subTitleAnchor.localPosition.SetY(iconOffsetValue);
			this.rewardLabelAnchor.localPosition = this.rewardLabelAnchor.localPosition.SetY(iconOffsetValue + subtitleOffsetValue);
			// The height always uses four reward rows, whatever itemNum reached. For Title this
			// gives 30×4 + 70 = 190, so the frame is 430, the background 410 and the corner parts
			// sit at -198.
			this.SetWindowHeight(4, enabledTitlePoint, enabledSubTitle);
			this.grid.enabled = true;
		}
	}

	/// <summary>
	/// 報酬アイコンのリセット.
	/// </summary>
	private void ResetRewardIcon() {
		foreach (var unitIcon in this.unitIconBases) {
			// 子に持っているユニットアイコンを非活性と親を無効な報酬アンカーにする.
			unitIcon.gameObject.SetActive(false);
			// Every icon leaves the enabled anchor here, so only the icons that this fill
			// reactivates end up under it.
			unitIcon.transform.parent = this.disabledRewardIconAnchor;
		}

		foreach (var presentIcon in this.presentIconBases) {
			// 子に持っているユニットアイコンを非活性と親を無効な報酬アンカーにする.
			presentIcon.gameObject.SetActive(false);
			presentIcon.transform.parent = this.disabledRewardIconAnchor;
		}
	}

	/// <summary>
	/// 報酬ユニットアイコンの設置.
	/// </summary>
	/// <param name="index">インデックス.</param>
	/// <param name="rewardUnit">アイテムタイプ.</param>
	private void SetRewardUnitIcon(int index, RewardCommon.Unit rewardUnit) {
		// 該当するユニットアイコンを活性化する.
		this.unitIconBases[index].gameObject.SetActive(true);

		// ユニットデータの設定.
		this.unitIconBases[index].EditUnitData(rewardUnit);

		// 親を有効な報酬アンカーにする.
		this.unitIconBases[index].transform.parent = this.enabledRewardIconAnchor;
	}

	/// <summary>
	/// 報酬アイテムアイコンの設置.
	/// </summary>
	/// <param name="index">インデックス.</param>
	/// <param name="id">アイテムID.</param>
	/// <param name="type">アイテムタイプ.</param>
	private void SetRewardPresentIcon(int index, uint id, GameConfig.PresentItemType type) {
		// 該当するユニットアイコンを活性化する.
		this.presentIconBases[index].gameObject.SetActive(true);

		// アイテムデータの設定.
		this.presentIconBases[index].EditItemData(new PresentItemData(type, id));

		// 親を有効な報酬アンカーにする.
		this.presentIconBases[index].transform.parent = this.enabledRewardIconAnchor;
	}

	/// <summary>
	/// Frame overload. The badge is made only once, under the first present icon that gets a
	/// frame, and moves to the icon that shows the frame when the card is reused.
	/// </summary>
	private void SetRewardPresentIcon(int index, uint _frameId) {
		// 該当するユニットアイコンを活性化する.
		this.presentIconBases[index].gameObject.SetActive(true);

		// フレームデータの設定.
		this.presentIconBases[index].EditItemData(_frameId);

		// 親を有効な報酬アンカーにする.
		this.presentIconBases[index].transform.parent = this.enabledRewardIconAnchor;
		if(leagueRankingFrameBadge == null){
			// The badge is created for the first frame reward only. Later fills reparent it with
			// worldPositionStays false, so it keeps its local offset under the new icon. It stays
			// under whichever icon last showed a frame.
			this.leagueRankingFrameBadge = ResourceManager.CreateObject<LeagueRankingFrameBadge>( this.leagueRankingFrameBadgePrefab, this.presentIconBases[index].transform );
		}else{
			this.leagueRankingFrameBadge.transform.SetParent( this.presentIconBases[index].transform, false );
		}
	}

	private void SetRewardText(int index, string rewardName, int rewardNum) {
		this.rewardItemLabels[index].SetActive(true);
		// The label reads the name, a space, the common_name_463 text and then the count.
		this.rewardItemName[index].text = string.Format("{0} {1}{2}", rewardName, ed.GetLanguageData("common_name_463"), rewardNum);
	}

	private void SetRewardText(int index, string rewardName) {
		this.rewardItemLabels[index].SetActive(true);
		this.rewardItemName[index].text = string.Format("{0} {1}{2}", rewardName, ed.GetLanguageData("common_name_463"), 1);
	}

	/// <summary>
	/// ウィンドウフレームの高さを設定する。
	/// </summary>
	/// <param name="rewardNum">報酬の数</param>
	public void SetWindowHeight(int rewardNum, bool enabledTitlePoint, bool enabledSubTitle) {
		// For Ranking this gives 30×4 + 80 = 200, so the frame is 440, the background 420 and the
		// corner parts sit at -8 - 200 = -208. For League, 120 gives 360, 340 and -128.
		var height = REWARD_OFFSET * rewardNum + (enabledTitlePoint ? TITLE_POINT_HEIGHT : 0) + (enabledSubTitle ? SUBTITLE_HEIGHT : 0);
		this.windowFrame.height = FRAME_BASE_HEIGHT + height;
		this.windowBg.height = BG_BASE_HEIGHT + height;
		this.leftParts.localPosition = this.leftParts.localPosition.SetY(PARTS_POSITION - height);
		this.rightParts.localPosition = this.rightParts.localPosition.SetY(PARTS_POSITION - height);
	}
}
