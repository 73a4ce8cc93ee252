/*
 * Holds inspector-set references used only in league battles: buff and speed icons, remain
 * counters, the league timer, the speed viewer, the name UI, and the unit name and score labels.
 */
using UnityEngine;

/// <summary>
/// リーグ戦だけで使うプレハブの参照（インスペクタで設定する）
/// </summary>
public class BattleLeagueContainer : MonoBehaviour
{
	public BattleBuffIcon atkIcon;
	public BattleBuffIcon spdIcon;
	public BattleSpeedIcon playerIconPrefab;
	public BattleSpeedIcon enemyIconPrefab;
	public BattleSpeedIcon itemIconPrefab;
	public BattleRemain playerRemainPrefab;
	public BattleRemain enemyRemainPrefab;
	public BattleLeagueTimer leagueTimePrefab;
	public BattleSpeedViewer speedViewerPrefab;
	public BattleUILeagueName bUILeaugeName;
	public UILabel unitNameLabel;
	public UILabel scoreLabel;
}
