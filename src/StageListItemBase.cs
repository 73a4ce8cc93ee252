/*
 * Base for stage list rows. It sets the new and clear marks, the category styling, the stage
 * number and the localized name, and outside mission select it also adds campaign items and the
 * story clear reward jewels. Category styling comes from a static table that maps four categories
 * to a roll sprite and a frame color. The reward jewel object is created under the row when first
 * needed and reused afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageListItemBase : LanguageUtil {
	public UILabel stageId;

	public UILabel stageName;

	public GameObject newMark;

	public GameObject clearMark;

	//クリアで報酬が貰えるふしぎなミュースター
	public GameObject RewardJewelStagePrefab = null;
	/// <summary>
	/// Created from the prefab the first time a stage has jewel groups, then reused and hidden for
	/// later stages that have none.
	/// </summary>
	protected StageRewardJewelObject RewardJewelStageObject = null;

	//ミッション種別で変わる配色
	public UISprite bgFrame;
	public UISprite leftRoll;
	public UISprite rightRoll;
	/// <summary>
	/// Pairs the sprite name used on both side rolls with the frame color for one category.
	/// </summary>
	protected class ItemCategoryInfo {
		public string rollSpriteName;
		public Color bgFrameColor;
		public ItemCategoryInfo(string rollName, Color bgColor) {
			rollSpriteName = rollName;
			bgFrameColor = bgColor;
		}
	}
	public static Color colorStory = new Color(0.254901975f, 0.4392157f, 0.254901975f);
	public static Color colorHard = new Color(0.6666667f, 0.06666667f, 0.06666667f);
	public static Color colorEvent = new Color(0.8117647f, 0.654902f, 0.03529412f);
	public static Color colorTrial = new Color(0.11372549f, 0.54901963f, 0.6117647f);
	protected static Dictionary<GameConfig.StageCategory, ItemCategoryInfo> itemCategoryInfos;
	/// <summary>
	/// Runs once before the type is first used, so every row shares one table; Dictionary.Add
	/// throws on a duplicate key, so each category can appear only once.
	/// </summary>
	static StageListItemBase() {
		var dict = new Dictionary<GameConfig.StageCategory, ItemCategoryInfo>();
		dict.Add(GameConfig.StageCategory.Story, new ItemCategoryInfo("stage_list_decoration01", colorStory));
		dict.Add(GameConfig.StageCategory.Hard, new ItemCategoryInfo("stage_list_decoration02", colorHard));
		dict.Add(GameConfig.StageCategory.Event, new ItemCategoryInfo("stage_list_decoration03", colorEvent));
		dict.Add(GameConfig.StageCategory.Trial, new ItemCategoryInfo("stage_list_decoration04", colorTrial));
		itemCategoryInfos = dict;
	}

	//キャンペーン
	public GameObject campaignParent;
	CampaignItemController campaignController = null;
	public ExternalData.RewardJewelInfo rewardJewelInfo;

	/// <summary>
	/// ステージ情報反映
	/// 共通設定
	/// </summary>
	/// <param name="_stage"></param>
	/// <param name="isPageMissionSelect">ミッション選択画面ならtrue、それ以外はfalse</param>
	public virtual void SetStateCommon(InfiniteScrollStageListItem.Stage _stage, bool isPageMissionSelect = false) {
		//new 表示
		newMark.SetActive(_stage.isNew);

		//clear 表示
		clearMark.SetActive(_stage.clear);

		//ミッション種別配色の設定
		SetStageCategory((GameConfig.StageCategory)_stage.stageData.category);

		if (stageId != null) {
			// D2 pads to at least two digits: publicID 7 gives "STAGE 07" and 123 gives "STAGE
			// 123".
			stageId.text = string.Format("STAGE {0:D2}", _stage.stageData.publicID);
		}

		if (stageName != null) {
			stageName.text = ed.GetLanguageData(_stage.stageData.langStageNameId);
		}

		//キャンペーン
		if (!isPageMissionSelect) {
			// The controller is passed by ref, so the campaign manager can store the controller it
			// uses into this row's field.
			cm.campaignUIManager.CreateMissionCampainItem(ref campaignController, CampaignUIManager.MissionCampaignType.Mission, campaignParent.transform, _stage.stageData.id);
		}

		//ストーリーの報酬になるふしぎなミュースター表示.ミッション選択では出さない
		if (!isPageMissionSelect) {
			SetClearReward(_stage);
		}
	}

	/// <summary>
	/// ミッション種別配色の設定
	/// </summary>
	/// <param name="category"></param>
	protected void SetStageCategory(GameConfig.StageCategory category) {
		// Only the four categories in the table are restyled; SRoad and any other value leave the
		// sprites and color the row already had.
		switch (category) {
			case GameConfig.StageCategory.Story:
			case GameConfig.StageCategory.Event:
			case GameConfig.StageCategory.Hard:
			case GameConfig.StageCategory.Trial:
				leftRoll.spriteName = itemCategoryInfos[category].rollSpriteName;
				rightRoll.spriteName = itemCategoryInfos[category].rollSpriteName;
				bgFrame.color = itemCategoryInfos[category].bgFrameColor;
				break;

			//ストーリーすすめるとオフにできるやつ
			case GameConfig.StageCategory.SRoad:
				break;

			default:
				return;
		}
	}

	protected void SetClearReward(InfiniteScrollStageListItem.Stage _stage) {
		// Both a prefab and the player's story clear reward flag are required; otherwise an
		// existing jewel object is left exactly as it was.
		if (RewardJewelStagePrefab && ed.playerParamInfo.useStoryStageClearReaward) {
			// The jewel object is built only once per row and refreshed with each stage's jewel
			// counts.
			rewardJewelInfo = ed.GetRewardJewelInfo(_stage.stageData.missionList);
			// A stage with no reward jewel groups shows no jewel object.
			if (rewardJewelInfo.groupCount > 0) {
				// Uses Unity's object-to-bool conversion, which is false while no object has been
				// created.
				if (RewardJewelStageObject == false) {
					RewardJewelStageObject = ResourceManager.CreateObject<StageRewardJewelObject>(RewardJewelStagePrefab, transform);
				}
				RewardJewelStageObject.gameObject.SetActive(true);
				RewardJewelStageObject.SetState(rewardJewelInfo.jewelNow, rewardJewelInfo.jewelTotal);
			} else if (RewardJewelStageObject) {
				RewardJewelStageObject.gameObject.SetActive(false);
			}
		}
	}
}
