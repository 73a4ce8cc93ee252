/*
 * Drives one league tab on the reward and title page. SetLeagueTab records the page manager and
 * the league id and builds the league icon. A click reports that league id back to the manager,
 * and the manager's choice is shown by raising the tab and swapping its background sprite.
 */
using UnityEngine;


public class LeagueRewardTitleLeagueTab : MonoBehaviour {
	
	/// <summary>
	/// ウィンドウ背景スプライト.
	/// </summary>
	public UISprite bgSprite;

	/// <summary>
	/// リーグアイコンのプレハブ.
	/// </summary>
	public GameObject leagueIconPrefab;
	
	/// <summary>
	/// リーグアイコンのアンカー.
	/// </summary>
	public Transform leagueIconAnchor;

	/// <summary>
	/// リーグアイコンのクラス.
	/// </summary>
	private LeagueLeagueIcon leagueIcon;
	/// <summary>
	/// How far the tab anchor moves up while the tab is selected.
	/// </summary>
	private const float SELECTED_OFFSET = 10.0f;
	
	private LeaguePageManager leaguePageManager;
	private uint leagueId;
	// 選択中かどうかでタブの位置を切り替えるアンカー.
	public Transform leagueTabAnchor;
	/// <summary>
	/// The shared ExternalData instance, read again on each access.
	/// </summary>
	private ExternalData ed{
		get{ return SingleObject<ExternalData>.instance; }
	}

	private void Awake() {
	}

	/// <summary>
	/// リワード＆称号可視化のページ管理クラスの配置.
	/// </summary>
	/// <param name="manager">情報の管理クラス.</param>
	/// <param name="seasonId">シーズンID.</param>
	/// <param name="leagueId">リーグID.</param>
	public void SetLeagueTab(LeaguePageManager manager, uint seasonId, uint leagueId) {
		this.leaguePageManager = manager;
		this.leagueId = leagueId;
		// The icon is built and set only on the first call. Later calls update the manager and the
		// league id but keep the icon from the first call's season and league.
		if(this.leagueIcon == null){
			this.leagueIcon = ResourceManager.CreateObject<LeagueLeagueIcon>(this.leagueIconPrefab, this.leagueIconAnchor);
			this.leagueIcon.SetLeagueIcon(seasonId, leagueId);
		}
	}

	/// <summary>
	/// タブの選択処理.
	/// </summary>
	/// <param name="isSelected">選択したかどうか.</param>
	public void SelectLeagueTab(bool isSelected) {
		if (isSelected) {
			// 選択したので位置をオフセットする.
			this.leagueTabAnchor.localPosition = new Vector3(0.0f, SELECTED_OFFSET, 0.0f);
			// 選択スプライトに設置する.
			this.bgSprite.spriteName = "ninkai_tab_on";
		} else {
			// 選択していないので位置を戻す.
			this.leagueTabAnchor.localPosition = Vector3.zero;
			// 非選択スプライトに設置する.
			this.bgSprite.spriteName = "ninkai_tab_off";
		}
	}
	
	/// <summary>
	/// タブの選択処理.
	/// </summary>
	/// <param name="leagueId">リーグID.</param>
	public void SelectLeagueTab(uint leagueId) {
		// The tab counts as selected when its stored league id equals the given one, so the same
		// id can be passed to every tab. For example, passing id 3 to tabs for leagues 1 to 3
		// raises tab 3 by 10 with the on sprite, and the other tabs return to zero with the off
		// sprite.
		this.SelectLeagueTab(this.leagueId == leagueId);
	}

	/// <summary>
	/// 選択されたことをページ管理クラスに通知する.
	/// </summary>
	public void OnClickLeagueTab() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Guards against a click before SetLeagueTab has set a manager. The sound plays either
		// way.
		if (this.leaguePageManager != null) {
			this.leaguePageManager.ChangeRewardTitlePage(this.leagueId);
		}
	}
}
