/*
 * A click plays a sound and loads the normal story stage, unless a tutorial runs and the item is
 * off.
 */
using UnityEngine;

public class HomeListItemStory : HomeListItem {

	public void OnClickStoryMission() {
		if(SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn) {
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneMission, TransitMode.Mission_Story_Stage_Normal, false);
	}
}
