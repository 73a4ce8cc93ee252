/*
 * Drives the league entry on the home reel, refreshing its time label and lock message every frame
 * once the base item is initialized. With an open league it shows the ranking time left or hides
 * the time row, and scrolls any lock message leftward. With no open league it greys the item and
 * shows a localized closed text. When ExternalData's lock state differs from the cached one, a
 * coroutine rewrites the message and, a frame later, recomputes its scroll range. A click plays a
 * sound and hands off to UIManager unless a tutorial runs and the item is not on.
 */
using System.Collections;
using UnityEngine;

public class HomeListItemLeague : HomeListItem {
	public UITexture closedTexture;
	public UILabel limitTimeLabel;
	public GameObject limitTimeRoot;
	public UILabel lockStateLabel;
	public UIPanel lockStatePanel;
	public GameObject lockStateRoot;
	public GameObject uxRoot;
	public GameObject uxRoot_Second;
	public GameObject campainParent;
	private CampaignItemController campaignController;

	/// <summary>
	/// Cached copy compared with ed.leagueLockState each frame so the lock coroutine starts only on
	/// a change; Initialize seeds it with Open, so any other state triggers the first refresh.
	/// </summary>
	private ExternalData.LeagueLockState lockState;
	private Vector3 lockStatePosition;
	/// <summary>
	/// Half the label width plus half the panel width: the x offset at which the message sits just
	/// outside the panel on either side.
	/// </summary>
	private int lockLabelScrollWidth;
	/// <summary>
	/// Pixels moved per frame, so scroll speed follows the frame rate.
	/// </summary>
	private const float lockStateScrollValue = 1f;

	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	private NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
	private SceneManager sm { get { return SingleObject<SceneManager>.instance; } }

	public override ItemType GetItemType() {
		return ItemType.League;
	}

	public override void Initialize(HomeRollListAdviser _rollListAdviser, HomeManager _hm) {
		base.Initialize(_rollListAdviser, _hm);
		SetLeague();
		hm.cm.campaignUIManager.CreateCampainItem(ref campaignController, CampaignUIManager.CampaignType.RTPvP, campainParent.transform);
		lockState = ExternalData.LeagueLockState.Open;
		lockStateRoot.SetActive(false);
	}

	private void LateUpdate() {
		if(!isInitialize) return;
		// The coroutine assigns lockState before its first yield, and that part runs inside
		// StartCoroutine, so the next frame does not start a second copy.
		if(lockState != ed.leagueLockState) StartCoroutine(SetLockState());
		SetLeague();
	}

	private void SetLeague() {
		bool isOpenLeague = ed.isExistOpenLeague;
		closedTexture.gameObject.SetActive(false);
		if(isOpenLeague) {
			if(ed.isExistOpenLeagueRanking) {
				limitTimeLabel.color = Color.white;
				limitTimeLabel.text = ed.openLeagueRankingRemainTime;
				limitTimeRoot.SetActive(true);
			} else {
				limitTimeLabel.color = Color.white;
				limitTimeLabel.text = string.Empty;
				limitTimeRoot.SetActive(false);
			}

			if(!string.IsNullOrEmpty(lockStateLabel.text)) {
				// Example: label 300 and panel 200 wide give a width of 250; x falls by 1 per
				// frame from 250, and once below -250 it jumps back to 250, so the text re-enters
				// from the right.
				lockStatePosition.x -= lockStateScrollValue;
				if(lockStatePosition.x < -lockLabelScrollWidth) lockStatePosition.x = lockLabelScrollWidth;
				lockStateLabel.transform.localPosition = lockStatePosition;
			}
		} else {
			bg.color = Color.grey;
			textureString.color = Color.grey;
			limitTimeLabel.color = Color.white;
			limitTimeLabel.text = ed.GetLanguageData("common_name_610");
			limitTimeRoot.SetActive(true);
		}
	}

	private IEnumerator SetLockState() {
		lockState = ed.leagueLockState;
		switch(lockState) {
			case ExternalData.LeagueLockState.NotAchieved: 
				lockStateLabel.text = ed.GetLanguageData("system_941");
				lockStateRoot.SetActive(true);
				break;
			case ExternalData.LeagueLockState.Achievement:
			case ExternalData.LeagueLockState.Locked: 
				lockStateLabel.text = ed.GetLanguageData("system_942");
				lockStateRoot.SetActive(true);
				break;
			default: 
				lockStateLabel.text = string.Empty;
				lockStateRoot.SetActive(false);
				break;
		}

		// Width and position are read one frame after the text changes, giving the label a frame
		// to take up the new text before it is measured.
		yield return null;
		if(!string.IsNullOrEmpty(lockStateLabel.text)) {
			// Only a non-empty message gets a scroll range; an empty one leaves the previous
			// values, and SetLeague skips scrolling.
			lockLabelScrollWidth = lockStateLabel.width / 2 + (int) lockStatePanel.width / 2;
			lockStatePosition = new Vector3(lockLabelScrollWidth, lockStateLabel.transform.localPosition.y, lockStateLabel.transform.localPosition.z);
		}
	}

	public void OnClickLeague() {
		if(SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn) {
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		SingleObject<UIManager>.instance.OnClickLeague();
	}
}
