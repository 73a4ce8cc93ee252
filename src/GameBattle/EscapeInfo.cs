/*
 * Sets up the exit walk on the first Update, then waits for it to finish before calling EscapeSet.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// 逃走の行動。ユニットが自陣の奥（攻撃側は上、防御側は下）へ走り去り、戦闘から外れる。
	/// </summary>
	public class EscapeInfo : ActionManager.ActionInfo
	{
		private CharacterUnit.ExitUnitData exit;

		public override bool Update()
		{
			if(exit == null) {
				Vector2 from = unit.viewPosition;
				// x is kept. A defender heads to y = +700 (BackPosition.y) and an attacker to y =
				// -700.
				Vector2 to = new Vector2(from.x, unit.isDefender ? GameUtility.BackPosition.y : -GameUtility.BackPosition.y);
				unit.mapPosition = to;
				exit = new CharacterUnit.ExitUnitData(unit, from, to);
			}
			if(!exit.Update()) { return false; }

			unit.EscapeSet();
			return true;
		}
	}
}
