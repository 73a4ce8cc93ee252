/*
 * Lets the player pick which of up to three tower teams goes out, and opens the boss boost and
 * all-teams-defeated windows through the battle page manager. SelectTeam stores the change and
 * decide callbacks, enables only the buttons of teams with HP above zero, then either picks and
 * confirms the only living team at once or moves the choice off a fallen team. The buttons wired
 * in Awake call ChangeTeam, which shows one team root and reports the number. Decide runs only
 * while selecting is true, so the decide callback fires once per SelectTeam. The windows switch
 * the transit mode, and OnCloseWindow returns to battle main mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 塔バトルの管理クラス: 出撃するチームの選択と、ボスブースト・全滅確認のウィンドウ
/// </summary>
public class BattleTowerManager : MonoBehaviour
{
	/// <summary>チームの数</summary>
	private const int cTeamCount = 3;

	/// <summary>チームを選ぶボタン（チーム1～3）</summary>
	public UIButton[] teamButtons = new UIButton[0];
	public UIButton decideButton;
	public UILabel bossBoostLabel;

	private Transform[] teamRoots = new Transform[0];
	private Action<uint> changeCall;
	private Action<uint> decideCall;
	private uint selectNumber = 1;
	private bool selecting;
	private bool autoSelected;

	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	private BattlePageManager bpMng { get { return GameManager.instance.bpMng; } }

	/// <summary>チームを選んでいる最中か</summary>
	public bool isSelectingTeam { get { return selecting; } }
	/// <summary>残ったチームが一つだけで、自動で選ばれたか</summary>
	public bool isAutoSelected { get { return autoSelected; } }

	void Awake()
	{
		for(int i = 0; i < teamButtons.Length; ++i) {
			// Copied into a local so each lambda captures its own team number (1 to 3) instead of
			// the shared loop variable.
			uint number = (uint)(i + 1);
			EventDelegate.Set(teamButtons[i].onClick, () => ChangeTeam(number));
		}
		if(decideButton) { EventDelegate.Set(decideButton.onClick, Decide); }
	}

	public void SetTeamRoots(params Transform[] roots) { teamRoots = roots; }

	public void SetSelectTeamCallback(Action<uint> change, Action<uint> decide)
	{
		changeCall = change;
		decideCall = decide;
	}

	/// <summary>出撃するチームを選ばせる（体力の残るチームが一つなら自動で決める）</summary>
	public void SelectTeam(List<int> hps, Action<uint> change, Action<uint> decide)
	{
		SetSelectTeamCallback(change, decide);

		int alive = 0;
		// last starts as the current choice and ends as the highest-numbered living team; e.g. HPs
		// {0, 50, 0} give alive 1 and last 2.
		uint last = selectNumber;
		// Only the first cTeamCount HP entries are read; entries past index 2 are ignored.
		for(int i = 0; i < hps.Count && i < cTeamCount; ++i) {
			bool enable = 0 < hps[i];
			if(i < teamButtons.Length) { teamButtons[i].isEnabled = enable; }
			if(enable) { ++alive; last = (uint)(i + 1); }
		}

		selecting = true;
		SetTeamButtons();
		// With exactly one team alive, the choice is confirmed without waiting for a tap, and
		// isAutoSelected reports it.
		autoSelected = alive == 1;
		if(autoSelected) {
			ChangeTeam(last);
			Decide();
		} else if(hps[(int)selectNumber - 1] <= 0) {
			// A fallen team stays out: the choice moves to a team with HP left.
			ChangeTeam(last);
		}
	}

	/// <summary>表示するチームを切り替える（1～3）</summary>
	public void ChangeTeam(uint number)
	{
		selectNumber = number;
		// The chosen team's plates are shown, the others hidden.
		for(int i = 0; i < teamRoots.Length; ++i) {
			// Team numbers are 1-based, so only the root at index number - 1 stays active.
			if(teamRoots[i]) { teamRoots[i].gameObject.SetActive(i == number - 1); }
		}
		SetTeamButtons();
		if(changeCall != null) { changeCall(number); }
	}

	/// <summary>チームボタンに「チームN」・人数（空のチームは赤）・選んだチームの印を出す</summary>
	private void SetTeamButtons()
	{
		List<Net.CharaData> charas = ed.GetTowerTeamAllCharaDatas();
		for(int i = 0; i < teamButtons.Length; ++i) {
			// Each team owns a block of six slots in the combined list, so team i counts the
			// non-null entries in slots i*6 to i*6+5.
			teamButtons[i].GetComponent<TowerChangeTeamButton>().SetTeamNum(charas.GetRange(i * 6, 6).FindAll(c => c != null).Count, i == selectNumber - 1);
		}
	}

	public void EnableDecideButton(bool enable)
	{
		// Outside a selection the decide button stays disabled, whatever enable is.
		if(decideButton) { decideButton.isEnabled = enable && selecting; }
	}

	private void Decide()
	{
		if(!selecting) { return; }
		// Cleared before the callback runs, so any later Decide returns at the guard above until
		// SelectTeam sets it again.
		selecting = false;
		EnableDecideButton(false);
		if(decideCall != null) { decideCall(selectNumber); }
	}

	//---------------------------------------//
	//               ボスブースト             //
	//---------------------------------------//
	/// <summary>倒したボスが与えるブースト（無ければ null）</summary>
	public BossBoost GetBossBoost(int bossId)
	{
		BossList boss;
		// A boss that is missing from the table, or whose boostEnabled is false, gives no boost.
		if(!ed.bosses.TryGetValue(bossId, out boss) || !boss.boostEnabled) { return null; }
		return boss.boost;
	}

	public void OpenBossBoostWindow(int bossId)
	{
		if(bossBoostLabel) { bossBoostLabel.text = ed.GetBossBoostText(GetBossBoost(bossId), false); }
		bpMng.TransitPage(TransitMode.Battle_BossBoost);
	}

	public bool IsOpenBossBoostWindow() { return bpMng.transitMode == TransitMode.Battle_BossBoost; }

	/// <summary>
	/// The back key goes to OnCloseWindow while this window is open, and OnCloseWindow clears that
	/// callback again.
	/// </summary>
	public void OpenDefeatAllTeamsConfirmWindow() { bpMng.TransitPage(TransitMode.Battle_DefeatAllTeamsConfirm); bpMng.sm.SetBackKeyCallback(OnCloseWindow); }

	public bool IsOpenDefeatAllTeamsConfirmWindow() { return bpMng.transitMode == TransitMode.Battle_DefeatAllTeamsConfirm; }

	/// <summary>ウィンドウの閉じるボタン</summary>
	public void OnCloseWindow() { bpMng.sm.ClearBackKeyCallback(); bpMng.StartBattleMainMode(); }
}
