using UnityEngine;
using Net;
using System;

/// <summary>
/// Row of the league ranking list. Builds its plate and unit icon once in Awake, then
/// SetRankingItem refills the labels each time the row is bound to new data.
/// </summary>
public class LeagueRankingItem : LanguageUtil {

	/// <summary>
	/// リーグプレートのプレハブ.
	/// </summary>
	public GameObject leaguePlatePrefab;

	/// <summary>
	/// リーグプレートのアンカー.
	/// </summary>
	public Transform leaguePlateAnchor;

	/// <summary>
	/// ユニットアイコンのプレハブ.
	/// </summary>
	public GameObject unitIconBasePrefab;

	/// <summary>
	/// ユニットアイコンテクスチャのプレハブ
	/// </summary>
	public GameObject unitIconTexturePrefab;

	/// <summary>
	/// ユニットアイコンのアンカー.
	/// </summary>
	public Transform unitIconAnchor;

	/// <summary>
	/// 順位ラベル.
	/// </summary>
	public UILabel rankLabel;

	/// <summary>
	/// 名称ラベル.
	/// </summary>
	public UILabel nameLabel;

	/// <summary>
	/// 自分の順位.
	/// </summary>
	public UILabel playerRankLabel;

	/// <summary>
	/// チーム戦力.
	/// </summary>
	public UILabel playerRankPointLabel;

	/// <summary>
	/// 段位ポイント.
	/// </summary>
	public UILabel titlePointLabel;

	/// <summary>
	/// 勝数.
	/// </summary>
	public UILabel winLabel;

	/// <summary>
	/// 負数.
	/// </summary>
	public UILabel loseLabel;

	/// <summary>
	/// ランキングスプライト.
	/// </summary>
	public UISprite rankSprite;

	/// <summary>
	/// フレーム用処理クラス.
	/// </summary>
	public LeagueRankingFrame leagueRankingFrame;

	/// <summary>
	/// リーグプレートクラス.
	/// </summary>
	private LeagueLeaguePlate leaguePlate;

	/// <summary>
	/// ユニットアイコンクラス.
	/// </summary>
	private UnitIconBase unitIcon;

	/// <summary>
	/// フィルター用友達情報.
	/// </summary>
	[NonSerialized] public FriendData friendData;

	/// <summary>
	/// フレームのセット
	/// </summary>
	/// <param name="_frameId">フレームID.</param>
	public void SetFrame(uint _frameId = 0){
		this.leagueRankingFrame.SetFrame (_frameId);
	}

	/// <summary>
	/// Children are created here, so SetRankingItem must not run before Awake on this object.
	/// </summary>
	public void Awake() {
		// リーグプレートの生成.
		this.leaguePlate = ResourceManager.CreateObject<LeagueLeaguePlate>(this.leaguePlatePrefab, this.leaguePlateAnchor);

		// ユニットアイコンの生成.
		this.unitIcon = ResourceManager.CreateObject<UnitIconBase>(this.unitIconBasePrefab, this.unitIconAnchor);
		// The unit icon has no texture of its own; it gets one parented under its own transform.
		this.unitIcon.iconTexture = ResourceManager.CreateObject<UITexture> (this.unitIconTexturePrefab, this.unitIcon.transform);

	}

	/// <summary>
	/// リーグランキングアイテムの設置.
	/// </summary>
	/// <param name="ranking">ランキング情報.</param>
	public void SetRankingItem(InfiniteScrollLeagueRankingListItem.LeagueRanking ranking) {
		// リーグプレートの設置.
		this.leaguePlate.SetLeaguePlate(ranking.seasonId, ranking.titleId);

		// 順位ラベルの設置.
		this.rankLabel.text = string.Format(ed.GetLanguageData("common_name_423"), ranking.rank.ToString());
		// Colour and sprite both follow the rank, so the two calls must be kept in step when
		// ranking rules change.
		ed.SetRankingTextColors(ranking.rank, this.rankLabel);

		// ランキングスプライトの設置.
		this.rankSprite.spriteName = ed.GetRankingSpriteName(ranking.rank);
		// Sprites for different ranks may differ in size; this resets the sprite to its native
		// size.
		this.rankSprite.MakePixelPerfect();

		// 名称ラベルの設置.
		this.nameLabel.text = ranking.playerName;

		// 自分の順位の設置.
		this.playerRankLabel.text = ranking.playerRank.ToString();

		// チーム戦力の設置.
		// チーム戦力表示が有効でない場合は「－」を表示.
		if ( ! ed.isExistOpenLeagueRanking) {
			// Shows "-" while league rankings are not open, so no stale or meaningless points
			// appear.
			this.playerRankPointLabel.text = "-";
		} else {
			this.playerRankPointLabel.text = ranking.rankPoint.ToString();
		}

		// 段位ポイントの設置.
		this.titlePointLabel.text = ranking.titlePoint.ToString();

		// 勝数の設置.
		this.winLabel.text = ranking.win.ToString();

		// 負数の設置.
		this.loseLabel.text = ranking.lose.ToString();

		// ユニットアイコンの設置.
		var charaData = ranking.charas.Length <= 0 ? new CharaData() : ranking.charas[0];
		// An empty charas array becomes a default CharaData, which falls through to the empty slot
		// when its chara_id is not positive.
		if (charaData.chara_id > 0) {
			this.unitIcon.EditUnitData(
				false, 
				false, 
				false, 
				charaData, 
				false, 
				false, 
				InfiniteScrollItemBase.SortType.Level
			);
		} else {
			// Clears the icon, since a recycled row could still show the previous player's
			// character.
			this.unitIcon.SetEject(false, -1);
		}

		// フィルター用に友達情報を展開.
		this.friendData = ranking.ToFriendData();

		//背景フレームの設置.
		this.SetFrame(ranking.frameId);
	}

	/// <summary>
	/// Only acts in SceneLeague; in any other scene the tap does nothing except play the sound.
	/// </summary>
	public void OnClickTeamDetail() {
		SE ();

		switch (ed.transitParam.scene) {
			case "SceneLeague":
				// friendData is only set by SetRankingItem, so a tap before the row is bound has
				// no player id.
				this.ed.nm.Detail (this.friendData.player_id, delegate (CommonData res) {
					// The detail window only opens when the response is a conflict-OK status; on
					// any other status nothing is shown.
					if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code)) {
						this.sm.GetNowSceneCache ().leaguePageManager.OpenRankingTeamDetailWindow (this, (TransitMode)(int)this.sm.nowScene.to);
					}
				});
				break;
		}
	}

}
