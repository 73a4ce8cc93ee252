/*
 * Arena scene manager. Once the shared scene setup is ready, it registers the single location page
 * and runs SceneFadeOut. In that callback it opens the starting page and sets isReady, which gates
 * both Update and the re-entry path in OnEnable. The location page fills every team item in the
 * roll list and fills them again whenever the list finishes moving to another team.
 */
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

	public Transform rootPageArenaLocation;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneArena);
	}

	private IEnumerator Start()
	{
		// Polls each frame until the common scene setup has run, because the pages and the fade
		// depend on it.
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		pages.AddPage(new PageArenaLocation(this, rootPageArenaLocation));
		cm.SceneFadeOut(() =>
		{
			// The start page comes from CheckStartTransitMode, with Arena_Top as the default and
			// the shared transit parameter.
			TransitPage(CheckStartTransitMode(TransitMode.Arena_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// キャッシュから戻った時 (Start は走らない): フェードを解いてページを開き直す
	/// </summary>
	private void OnEnable()
	{
		// Skipped on the first enable, which happens before Start has set isReady.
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

	/// <summary>編成ページ: リストの各チームに編成を出し、リストでチームを送る度に出し直す</summary>
	class PageArenaLocation : PageBase
	{
		public PageArenaLocation(ManagerPageBase _mpb, Transform _root) : base(_mpb, _root) { }
		public override bool isOnTransitMode(TransitMode transitMode) { return transitMode == TransitMode.Arena_Location; }
		public override void Start()
		{
			ArenaPageManager apm = (ArenaPageManager)mpb;
			// Registered every time the page starts, then run once right away so the items are
			// filled before any scroll.
			apm.dataPageArenaLocation.rollListAdviser.SettingTeamNoFinished(apm.SetDeckMembers);
			apm.SetDeckMembers();
		}
	}

	/// <summary>リストの項目 (n 番目がチーム n + 1) にチーム名・総 HP・ユニットを出す</summary>
	void SetDeckMembers()
	{
		// Passing true includes inactive items, so teams scrolled out of view are filled too.
		ArenaListItem[] items = dataPageArenaLocation.rollListAdviser.contents.GetComponentsInChildren<ArenaListItem>(true);
		for (int i = 0; i < items.Length; i++)
		{
			items[i].SetDeckMembers(i + 1);
		}
	}
}
