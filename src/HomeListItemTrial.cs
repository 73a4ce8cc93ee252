/*
 * A click plays a sound and loads the trial event stage, unless a tutorial runs and the item is
 * off.
 */
using UnityEngine;

public class HomeListItemTrial : HomeListItem {

	public void OnClickTrialMission() {
		if(SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn) {
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneMission, TransitMode.Mission_Event_Stage_Trial, false);
	}
}
