/*
 * Groups the league battle's think-time clock and turn-count timers.
 */
using UnityEngine;

/// <summary>
/// リーグ戦の上部に出す二つのタイマー（考える時間の時計と、残りターン数）
/// </summary>
public class BattleLeagueTimer : MonoBehaviour
{
	public BattleNetworkTimer clock;
	public BattleNetworkTimer turn;
}
