/*
 * Drives a stage info panel: the news banner's collider and icon are enabled only when the
 * selected mission's open stage exists and has a news id, a reward jewel label appears only for a
 * positive reward, and taps are forwarded to the callback stored by InitDetailButton.
 */
using System;
using UnityEngine;


[Serializable]
public class StageInfoObject : MonoBehaviour {

	/// <summary>ストーリーのストーリーが入っているオブジェクト </summary>
	public Transform bannerParent;
	/// <summary>無線通信コライダー </summary>
	public BoxCollider bannerCollider;
	/// <summary>無線通信アイコン </summary>
	public GameObject newsIcon;
	public GameObject rewradJewelObject;
	public UILabel rewradJewelLabel;

	public Action onClickCallback;


	//--------------------------------------------------------------------
	// ExternalData
	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }




	//--------------------------------------------------------------------

	/// <summary>
	/// イベントステージIDがあったら無線通信を有効とする
	/// </summary>
	/// <param name="callback"></param>
	public void InitDetailButton(Action callback) {

		uint missionID = (uint)ed.userInfo.selectMissionData.stage_id;
		var stage = ed.GetOpenStage(missionID);
		// A null stage from GetOpenStage, or a news_id of zero, leaves both the collider and the
		// icon off.
		bool wflag = stage != null && stage.news_id > 0;
		bannerCollider.enabled = wflag;
		newsIcon.SetActive(wflag);

		onClickCallback = callback;
	}

	public void SetRewardJewelInfo(int rewardValue) {
		if (rewardValue > 0) {
			this.rewradJewelObject.SetActive(true);
			// The localized format string receives the reward value as its {0} argument.
			this.rewradJewelLabel.text = String.Format(ed.GetLanguageData("system_772"), rewardValue);
		} else {
			this.rewradJewelObject.SetActive(false);
		}
	}

	public void OnClickObject() {
		// A tap before InitDetailButton, or after it was given null, does nothing.
		if(onClickCallback != null) {
			onClickCallback();
		}
	}
}
