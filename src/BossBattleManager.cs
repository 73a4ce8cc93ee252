/*
 * Keeps at most one boss per camp, built on a body unit when the map has a boss object for that
 * camp, and times the boss entrance event. CreateBoss replaces any earlier boss of the same camp
 * and starts the event timer. Update counts the timer down each frame, and IsBossEvent reports
 * whether it is still running.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 大型ボス戦の管理クラス
/// マップにボスのオブジェクトがある時、ボスユニットを本体としてボスを生成する
/// </summary>
public class BossBattleManager : SingleObject<BossBattleManager>
{
	/// <summary>ボス登場演出の長さ（秒）</summary>
	private const float cBossEventTime = 2.0f;

	/// <summary>
	/// An entry can point at a destroyed object, which is why both lookups also test the boss
	/// itself.
	/// </summary>
	private Dictionary<BossBase.Camp, BossUnit> bosses = new Dictionary<BossBase.Camp, BossUnit>();
	private float eventTime;

	/// <summary>マップのボスのオブジェクトの本体となるユニットか</summary>
	public bool IsValidBoss( CharacterUnit unit )
	{
		if( !unit || unit.bossParts != BossBase.Parts.Body ) return false;
		// The camp comes from the unit's side, and a body part only counts when that camp has a
		// boss map object.
		return GameManager.instance.GetBossMapObjSort( unit.isEnemy ? BossBase.Camp.Foe : BossBase.Camp.Friend ) != null;
	}

	public void CreateBoss( BossBase.Camp camp, CharacterUnit unit, bool skip )
	{
		// Clearing first destroys the old boss, so a camp never holds two.
		RemoveBoss( camp );

		var boss = new GameObject( "boss_" + camp, typeof(BossUnit) ).GetComponent<BossUnit>();
		boss.transform.parent = transform;
		boss.Setup( camp, GameManager.instance.GetBossMapObjSort( camp ), unit );
		bosses[ camp ] = boss;
		// A skipped wave shows the boss at once, without the entrance event.
		eventTime = skip ? 0.0f : cBossEventTime;
	}

	public BossUnit GetBossUnit( BossBase.Camp camp )
	{
		BossUnit boss;
		if( !bosses.TryGetValue( camp, out boss ) || !boss ) return null;
		// A boss whose body has fallen is no longer returned.
		if( !boss.getBody || !boss.getBody.isAlive ) return null;
		return boss;
	}

	public void RemoveBoss( BossBase.Camp camp )
	{
		BossUnit boss;
		if( bosses.TryGetValue( camp, out boss ) && boss ) Destroy( boss.gameObject );
		bosses.Remove( camp );
	}

	/// <summary>ボス登場演出中か</summary>
	public bool IsBossEvent()
	{
		return 0.0f < eventTime;
	}

	void Update()
	{
		// Max stops the timer at zero; for example, 0.01 left with a 0.016 frame gives 0, and the
		// event ends.
		if( 0.0f < eventTime ) eventTime = Mathf.Max( 0.0f, eventTime - Time.deltaTime );
	}
}
