using System.Collections;
using UnityEngine;

/// <summary>
/// アリーナ画面 (SceneArena) のマネージャー: 編成 (ロケーション) ページのチーム切り替えリストと配置変更ボタンを持つ
/// </summary>
public class ArenaPageManager : ManagerPageBase
{
	[System.Serializable]
	public class DataPageArenaLocation
	{
		/// <summary>チームを左右に送るリスト (target が表示中のチームの番号 - 1)</summary>
		public ArenaLocationRollListAdviser rollListAdviser;
		/// <summary>配置変更ボタン (フィールドスキルのタブではグレーアウト)</summary>
		public CommonButtonSetting CbsUnitPositionChangeButton;
	}

	public DataPageArenaLocation dataPageArenaLocation;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneArena);
	}

	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.Arena_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// キャッシュから戻った時 (Start は走らない): フェードを解いてページを開き直す
	/// </summary>
	private void OnEnable()
	{
		if (isReady)
		{
			cm.SceneFadeOut(() => TransitPage(CheckStartTransitMode(TransitMode.Arena_Top, ed.transitParam)));
		}
	}

	protected override void Update()
	{
		if (!isReady)
		{
			return;
		}
		base.Update();
	}
}
