/*
 * Drives the tower entry on the home reel, refreshing on Initialize and every LateUpdate once
 * initialized. With an open tower it shows uxRoot and the time left until openTowerEdDate.
 * Otherwise it greys the item and shows a localized closed text. A click plays a sound, prepares
 * tower mission data and loads the tower scene with ExternalData's transit mode.
 */
using UnityEngine;

public class HomeListItemTower : HomeListItem {
	public UITexture closedTexture;
	public UILabel limitTimeLabel;
	public GameObject uxRoot;

	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	private NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
	private SceneManager sm { get { return SingleObject<SceneManager>.instance; } }

	public override ItemType GetItemType() {
		return ItemType.Tower;
	}

	public override void Initialize(HomeRollListAdviser _rollListAdviser, HomeManager _hm) {
		base.Initialize(_rollListAdviser, _hm);
		SetTower();
	}

	private void LateUpdate() {
		if(!isInitialize) return;
		SetTower();
	}

	private void SetTower() {
		bool isExistOpenTower = ed.isExistOpenTower;
		closedTexture.gameObject.SetActive(false);
		uxRoot.SetActive(isExistOpenTower);
		if(isExistOpenTower) {
			limitTimeLabel.color = Color.white;
			limitTimeLabel.text = ed.GetRemainTime(ed.openTowerEdDate);
		} else {
			bg.color = Color.grey;
			textureString.color = Color.grey;
			limitTimeLabel.color = Color.white;
			limitTimeLabel.text = ed.GetLanguageData("common_name_610");
		}
	}

	public void OnClickTower() {
		if(SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn) {
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		// The scene is not loaded when SetTowerMissionData returns false; the sound has already
		// played.
		if(!ed.SetTowerMissionData()) return;

		sm.LoadScene(SceneList.SceneTower, ed.towerStartTransitMode, false);
	}
}
