/*
 * Plays a labelled span of the boss map object's effect frames, optionally in step with a part
 * unit's sprite controller.
 */
using UnityEngine;

/// <summary>
/// マップオブジェクトで描かれるボス本体
/// 部位ユニットのモーションに同期して演出を再生する
/// </summary>
public class BossUnit : BossBase
{
	/// <summary>部位ユニットのコントローラと同期してラベル区間を再生する</summary>
	public void PlaySyncAnim( string startLabel, string endLabel, SpriteController parent )
	{
		if( !mapObj || !mapObj.spriteController ) return;

		var ctrl = mapObj.spriteController;
		ctrl.PlayEffect( startLabel, endLabel );
		// With no parent, any earlier sync is dropped, so the boss plays on its own.
		if( parent ) ctrl.SetSyncPlayer( parent );
		else ctrl.ResetSyncPlayer();
	}
}
