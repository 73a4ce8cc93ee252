/*
 * Drives the arena entry on the home reel; Initialize adds a PvP campaign badge under
 * campainParent. A click is ignored during a tutorial unless the item is on. Otherwise it plays a
 * sound and loads the arena top scene at once if no PvP id is open or NetworkManager says no
 * ranking refresh is due. If a refresh is due, it first requests the player's ranking for that id
 * and loads only when the response is OK. LoopFadeLabels is a fade coroutine that nothing in this
 * file starts.
 */
using System.Collections;
using System.Collections.Generic;
using Net;
using UnityEngine;

public class HomeListItemPvP : HomeListItem {
	public GameObject campainParent;
	private CampaignItemController campaignController;

	public override ItemType GetItemType() {
		return ItemType.Arena;
	}

	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	void Start () {}
	void End () {}

	public override void Initialize(HomeRollListAdviser _rollListAdviser, HomeManager _hm) {
		base.Initialize(_rollListAdviser, _hm);
		hm.cm.campaignUIManager.CreateCampainItem(ref campaignController, CampaignUIManager.CampaignType.PvP, campainParent.transform);
	}

	/// <summary>
	/// Walks the paired lists by index without end, fading each pair in, holding it and fading it
	/// out; _spriteList needs at least as many entries as _labelList, and null entries are skipped.
	/// </summary>
	IEnumerator LoopFadeLabels(List<UILabel> _labelList, List<UISprite> _spriteList) {
		float vary = 0.1f;
		while(true) {
			for(int i= 0; i < _labelList.Count; ++i) {
				float alpha = 0;
				bool _bool = true;
				while(_bool == true) {
					alpha += vary;
					// Alpha is clamped to 1 on the step that passes it, so a fade-in takes about
					// ten frames at 0.1 per frame.
					if(alpha > 1.0f) {
						alpha = 1;
						_bool = false;
					}
					if(_labelList[i] != null) _labelList[i].alpha = alpha;
					if(_spriteList[i] != null) _spriteList[i].alpha = alpha;
					yield return null;
				}
				// Holds the pair fully visible for 60 frames before fading out.
				for(int j= 0; j < 60; ++j) yield return null;
				_bool = true;
				while(_bool == true) {
					alpha -= vary;
					if(alpha < 0.0f) {
						alpha = 0;
						_bool = false;
					}
					if(_labelList[i] != null) _labelList[i].alpha = alpha;
					if(_spriteList[i] != null) _spriteList[i].alpha = alpha;
					yield return null;
				}
			}
		}
	}
 
	public void OnClickPvP() {
		if(SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn) {
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);
		uint openPvPId = SingleObject<ExternalData>.instance.getOpenPvPId;
		// An id of 0 means no PvP is open, so the scene loads with no ranking request.
		if(openPvPId < 1) {
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneArena, TransitMode.Arena_Top, false);
		} else {
			if(SingleObject<NetworkManager>.instance.CheckRankingSelfUpdateTime()) {
				SingleObject<NetworkManager>.instance.RankingSelf(openPvPId, (CommonData res) => {
					// On a failed status the callback does nothing, so the player stays on the
					// home screen.
					if(NetworkManager.IsPvPResponseOk((StatusCode)res.status_code) == true) {
						SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneArena, TransitMode.Arena_Top, false);
					}
				});
			} else {
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneArena, TransitMode.Arena_Top, false);
			}
		}
	}
}
