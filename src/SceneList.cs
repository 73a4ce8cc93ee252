using UnityEngine;

/// <summary>
/// シーン名定義
/// </summary>
public enum SceneList
{
	/// <summary>
	/// Values are implicit from 0, so inserting a scene shifts every later value.
	/// </summary>
	SceneEvolve,
	SceneNotes,          //!< ノーツ画面
	SceneFriendMenu,
	SceneFriend,
	SceneGacha,
	SceneGachaResult,
	SceneGashaView,
	SceneHome,          //!< ホーム画面
	SceneLobby,
	SceneLocation,
	SceneMission,
	SceneShop,
	SceneUnit,
	SceneUnitDetail,
	SceneUnitMenu,
	SceneBattle,
	SceneBattleLoader,
	SceneBoot,          //!< ダウンロードやチェックのためのブートシーン
	SceneConnect,
	SceneDownLoader,    //!< ダウンローダー(ブートシーン)
	SceneOnDemand,      //!< オンデマンドダウンロード
	SceneOtherMenu,     //!< その他のメニュー画面
	SceneTitle,         //!< タイトル
	SceneArena,
	SceneMix,
	SceneBattleResult,
	SceneStoryPlayer,   //!< ストーリー再生シーン
	ScenePresentBox,    //!< プレゼントBOX画面
	SceneMailBox, 		//!< メールBOX画面
	SceneNekobaa, //!< にゃこば画面
	SceneTower,        //!< タワー画面
	SceneAchievements, //!< 大戦果画面
	SceneLeague,       //!< チャンピオンリーグ画面
	SceneLeagueResult, //!< チャンピオンリーグ結果画面
	SceneLauncher,	   //!< ランチャー画面
	SceneSkillViewer,  //!< スキルビューワー画面
	SceneDebugAPI,	   //!< デバッグAPI画面
	/// <summary>
	/// Back and None sit among the scenes and take values 37 and 38.
	/// </summary>
	Back,
	None,

	/// <summary>
	/// Because it follows None, SceneConfirmation takes value 39.
	/// </summary>
	SceneConfirmation, //!< 確認画面
}
