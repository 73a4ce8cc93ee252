/*
 * Runs the battle scene's pages: the menu, the give-up confirmation and give-up pages, the
 * character detail, the continue dialog, and leaving the battle. Start waits for the common scene
 * setup, registers the pages and enters Battle_Main; until then Update does nothing. Continue
 * answers go through BattleInfoConnecter so that every player receives them. The ExitBattle
 * wrappers choose the next scene from the battle mode and from whether the battle ended with a
 * result.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// バトル画面 (SceneBattle) のページマネージャー: バトル中のメニュー・キャラ詳細の開閉と、バトルを抜ける遷移
/// </summary>
public class BattlePageManager : ManagerPageBase
{
	/// <summary>キャラ詳細ページの参照</summary>
	[Serializable]
	public class PageBattleCharaDetailData
	{
		public BattleCharaDetail battleCharaDetail;
	}

	public Transform rootPageBattleCharaDetail;
	public PageBattleCharaDetailData dataPageBattleCharaDetail = new PageBattleCharaDetailData();

	/// <summary>メニューページの参照</summary>
	[Serializable]
	public class PageBattleMenuData
	{
		public UIButton giveUpButton;
	}

	public Transform rootPageBattleMenu;
	public PageBattleMenuData dataPageBattleMenu = new PageBattleMenuData();

	/// <summary>リーグ戦でキャラ詳細とメニューをリーグ用に並べ替える</summary>
	public ChangePageLayout changePageLayout = new ChangePageLayout();

	/// <summary>レアリティ毎に拾ったカードの数（結果画面に渡す）</summary>
	[NonSerialized] public int[] battleDropCounts = new int[0];

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneBattle);
	}

	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		// The give-up pages have no root transform; they only open a dialog or start the exit.
		pages.AddPage(new PageBattleMenu(this, rootPageBattleMenu));
		pages.AddPage(new PageGiveUpConfirm(this, null));
		pages.AddPage(new PageGiveUp(this, null));
		// The button goes through the scene manager's transit, so both the confirmation page and
		// the menu page, which also answers to Battle_GiveUpConfirm, react to it.
		EventDelegate.Set(dataPageBattleMenu.giveUpButton.onClick, () => sm.TransitTo(TransitMode.Battle_GiveUpConfirm));
		changePageLayout.SetBattlePageManager(this);
		TransitPage(TransitMode.Battle_Main);
		// Set last so Update does not run the base page handling before the pages exist.
		isReady = true;
	}

	protected override void Update()
	{
		if (!isReady)
		{
			return;
		}
		base.Update();
	}

	/// <summary>バトル画面に戻す</summary>
	public void StartBattleMainMode()
	{
		TransitPage(TransitMode.Battle_Main);
	}

	/// <summary>ユニットの詳細を開く</summary>
	public void OpenCharaDetail(Net.CharaData _charaData, CharacterUnit _unit, Skill _skill, Skill _secret)
	{
		BattleCharaDetail detail = dataPageBattleCharaDetail.battleCharaDetail;
		// リーグ戦の最初の詳細で、コストを消して素早さを出す
		if (ed.battleMode == GameConfig.BattleMode.League && changePageLayout.charaCost)
		{
			changePageLayout.ChangeLayoutCharaDetailByLeague();
		}
		if (detail)
		{
			detail.SetCharaData(_charaData, _unit, _skill, _secret);
			detail.SetBuffStatus(_unit);
		}
		// The flag stays set until CloseCharaDetail or ExitBattle clears it. The back key closes
		// the detail through the callback set below.
		ed.isBattleCharaDetail = true;
		TransitPage(TransitMode.Battle_CharaDetail);
		sm.SetBackKeyCallback(CloseCharaDetail);
	}

	public void CloseCharaDetail()
	{
		ed.isBattleCharaDetail = false;
		TransitPage(TransitMode.Battle_Main);
		sm.ClearBackKeyCallback();
	}

	/// <summary>全滅したのでコンティニューを確認する</summary>
	public void ContinueBattle()
	{
		TransitPage(TransitMode.Battle_ContinueConfirm);
		// Each answer closes the dialog first, then acts.
		cm.OpenCommonDialog(CommonManager.CommonDialogType.BattleContinue,
			close => { close(); OnClickContinueYes(); },
			close => { close(); OnClickContinueNo(); });
	}

	/// <summary>コンティニュー確認の「はい」: 全員を立て直してバトルに戻る</summary>
	public void OnClickContinueYes()
	{
		// Only the request is sent here. In solo it dispatches straight back to the registered
		// continue callback; in multiplay it returns through the room like any other player's
		// answer.
		SingleObject<BattleInfoConnecter>.instance.SendContinue();
		TransitPage(TransitMode.Battle_Main);
	}

	/// <summary>コンティニュー確認の「いいえ」: バトルを終えて抜ける</summary>
	public void OnClickContinueNo()
	{
		// Nothing else happens locally; the result arrives through the returned GameOver event.
		SingleObject<BattleInfoConnecter>.instance.SendGameOver();
	}

	/// <summary>他のプレイヤーが先に答えた時: 開いたままのコンティニュー確認を閉じてバトル画面に戻す</summary>
	public void CloseContinueConfirm()
	{
		// Both checks must hold: the dialog is closed only while this page is still on the
		// continue confirmation and the common page manager is showing its dialog window, so a
		// different dialog is left alone.
		if (transitMode == TransitMode.Battle_ContinueConfirm && cm.pageManager.transitMode == TransitMode.Common_DialogWindow)
		{
			cm.pageManager.pageDialogWindow.Close();
			TransitPage(TransitMode.Battle_Main);
		}
	}

	/// <summary>メニュー: 開いている間(リタイア確認中も)バトルを止める</summary>
	class PageBattleMenu : PageBase
	{
		public PageBattleMenu(ManagerPageBase _mpb, Transform _root) : base(_mpb, _root) { }
		/// <summary>
		/// Also active on the confirmation mode, so the pause started by the menu lasts while the
		/// give-up dialog is open. End's unpause waits until both modes are left.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode) { return transitMode == TransitMode.Battle_Menu || transitMode == TransitMode.Battle_GiveUpConfirm; }
		public override void Start()
		{
			GameManager.instance.SetGamePause(true);
			// リーグ戦のメニューはミッションの代わりに相手の名前・リーグ・称号を出す
			if (mpb.ed.battleMode == GameConfig.BattleMode.League) { ((BattlePageManager)mpb).changePageLayout.ChangeLayoutMenuByLeague(); }
		}
		public override void End() { GameManager.instance.SetGamePause(false); }
	}

	/// <summary>リタイアの確認: はいでリタイア、いいえでメニューに戻る</summary>
	class PageGiveUpConfirm : PageBase
	{
		public PageGiveUpConfirm(ManagerPageBase _mpb, Transform _root) : base(_mpb, _root) { }
		public override bool isOnTransitMode(TransitMode transitMode) { return transitMode == TransitMode.Battle_GiveUpConfirm; }
		public override void Start()
		{
			// Yes moves on to Battle_GiveUp. No returns to Battle_Menu, which keeps the menu page
			// and its pause active.
			cm.OpenCommonDialog(CommonManager.CommonDialogType.BattleGiveUp,
				close => { close(); mpb.sm.TransitTo(TransitMode.Battle_GiveUp); },
				close => { close(); mpb.sm.TransitTo(TransitMode.Battle_Menu); });
		}
	}

	/// <summary>リタイア: 降参を送り、バトルを降参で終える</summary>
	class PageGiveUp : PageBase
	{
		public PageGiveUp(ManagerPageBase _mpb, Transform _root) : base(_mpb, _root) { }
		public override bool isOnTransitMode(TransitMode transitMode) { return transitMode == TransitMode.Battle_GiveUp; }
		public override void Start() { GameManager.instance.GameGiveUpExit(); }
	}

	/// <summary>
	/// Clear and draw go to the result screen. Give-up and failure pass false, which clears rewards
	/// and, in Normal mode, goes home.
	/// </summary>
	public void ClearBattleExit() { ExitBattle(); }
	public void GiveUpBattleExit() { ExitBattle(false); }
	public void FailedBattleExit() { ExitBattle(false); }
	public void DrawBattleExit() { ExitBattle(); }

	/// <summary>結果画面へ（リーグ戦はリーグの結果画面）。ソロで負けた時は報酬が無いのでホームへ</summary>
	private void ExitBattle(bool _isResult = true)
	{
		ed.isBattleCharaDetail = false;
		// 負けたバトルは何も得ていないので、前のクリアの報酬を結果画面に残さない
		if (!_isResult)
		{
			ed.missionResultData = new ExternalData.MissionResultData();
			ed.dropResultDataList.Clear();
		}
		// Normal and Tower battles clear the interrupted-battle data however they end.
		if (ed.battleMode == GameConfig.BattleMode.Normal || ed.battleMode == GameConfig.BattleMode.Tower)
		{
			// 終わったバトルを次のバトルが中断データとして再開しないように消す (リーグ戦の開始と同じ書き方)
			Net.BattleInterruptedData interruptedData = Net.BattleInterruptedData.Load();
			interruptedData.useInterruption = false;
			interruptedData.startUnits = new Net.CharaData[0];
			interruptedData.Save();
			// Example: a failed Tower battle clears the results and the interrupted data, then
			// still loads SceneBattleResult with empty rewards. A failed Normal battle goes home
			// instead.
			if (!_isResult && ed.battleMode == GameConfig.BattleMode.Normal)
			{
				sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
				return;
			}
		}
		SceneList next = ed.battleMode == GameConfig.BattleMode.League ? SceneList.SceneLeagueResult : SceneList.SceneBattleResult;
		// League battles choose the friend-battle or reward page by isFriendBattle.
		sm.LoadScene(next, next == SceneList.SceneBattleResult ? TransitMode.BattleResult_MainReward : ed.isFriendBattle ? TransitMode.LeagueResult_FriendBattle : TransitMode.LeagueResult_Reward);
	}
}
