/*
 * Shows one stage row in two layouts, the mission select page and the stage list. Both entry
 * points go through SetState, which applies the shared marks and text from the base class, sets
 * the banner image, then places the banner and info block and sizes the labels for the chosen
 * layout.
 */
using UnityEngine;

/// <summary>
/// メニュー画面のストーリー
/// </summary>
public class StageListItem : StageListItemBase {

	public BannerStoryStageBase banner;

	public Transform infoParent;

	/// <summary>
	/// ステージ情報反映
	/// ミッション選択画面（ストーリー用）
	/// </summary>
	/// <param name="_stageData"></param>
	public void SetTypeMissionStage(StageData _stageData) {
		// Only the stage data matters here; the other constructor arguments are zeros and false.
		InfiniteScrollStageListItem.Stage stage = new InfiniteScrollStageListItem.Stage(0, 0, 0, _stageData, false, false);
		SetState(stage, true);
	}

	/// <summary>
	/// ステージ情報反映
	/// ステージ一覧
	/// </summary>
	/// <param name="stage"></param>
	public void SetTypeStageList(InfiniteScrollStageListItem.Stage stage) {
		// Passing false also lets the base class add campaign items and clear reward jewels.
		SetState(stage, false);
	}


	/// <summary>
	/// ステージ情報反映
	/// </summary>
	/// <param name="_stage"></param>
	/// <param name="isPageMissionSelect">ミッション選択画面ならtrue、それ以外はfalse</param>
	private void SetState(InfiniteScrollStageListItem.Stage _stage, bool isPageMissionSelect,
		System.Collections.Generic.List<string> _campaigns = null, System.Collections.Generic.List<Color> _colors = null) {
		try {
			//共通設定
			SetStateCommon(_stage, isPageMissionSelect);

			//バナー設定
			if (banner != null)
			{
				// The stage's imageId is cast to uint for the banner lookup.
				banner.Initialize((uint)_stage.stageData.imageId); //バナー画像（仮置き．インデックス順にしか並んでいないので，必ずしも正しい画像が帰ってくるとは限らない）
			}

			if(isPageMissionSelect)
            {
				// The mission select layout sits further left (banner at -253 against -100) and
				// uses smaller fonts (38 and 35 against 42 and 38).
				banner.transform.localPosition = new Vector3(-253, -15f);
				infoParent.localPosition = new Vector3(-140f, -45f);
				stageId.fontSize = 38;
				stageName.fontSize = 35;
			}
            else
            {
				banner.transform.localPosition = new Vector3(-100, -15f);
				infoParent.localPosition = new Vector3(-6f, -45f);
				stageId.fontSize = 42;
				stageName.fontSize = 38;
			}

		} catch (System.Exception) {

		}
	}


}
