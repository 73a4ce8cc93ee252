/*
 * Carries out one normal attack as a four-phase state machine advanced by Update. Everything is
 * decided up front in Begin: targets are searched, old results are reset, and damage and chain
 * damage are computed. Begin also pays chakra and moves the unit's map position to selectPos at
 * once while its view walks there. After the walk the targets are handed to the unit and the
 * motion plays; when it stops, Commit applies the computed results. Subclasses hook in through
 * StartUpdate, PlayAction, EndUpdate, SearchCheck and the two mode properties.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BattleCompute;
using Gimmick;

namespace GameBattle
{
	/// <summary>
	/// 通常攻撃の行動。選んだ位置へ移動し、範囲内の対象を計算してから攻撃モーションを再生し、
	/// 終わったら計算結果を反映する。スキル・奥義は SkillInfo が演出を足す。
	/// </summary>
	public class AttackInfo : ActionManager.ActionInfo
	{
		/// <summary>移動先（マップ座標）</summary>
		public Vector2 selectPos;
		/// <summary>範囲の中心</summary>
		public Vector2 searchPos;
		/// <summary>範囲の向き（度）</summary>
		public float searchRot;
		/// <summary>対象にできるユニット</summary>
		public IEnumerable<CharacterUnit> targetDeck;
		/// <summary>連鎖で一緒に攻撃できる味方</summary>
		public IEnumerable<CharacterUnit> chainDeck;
		/// <summary>
		/// Range and computation for this action. If left null, Begin takes it from the unit's own
		/// paramInfo.
		/// </summary>
		public CharacterUnit.AttackParamInfo paramInfo;

		/// <summary>範囲に入った生きている対象</summary>
		protected List<CharacterUnit> targets = new List<CharacterUnit>();
		/// <summary>暗転中も表示したままにする対象</summary>
		protected List<CharacterUnit> _noBlindTargets = new List<CharacterUnit>();
		/// <summary>範囲に入った攻撃できるギミック</summary>
		protected List<IGimmick> targetGimmicks = new List<IGimmick>();

		/// <summary>
		/// Phases advance strictly Start, Move, Action, End, at most one step per Update call.
		/// </summary>
		private enum Phase { Start, Move, Action, End }
		private Phase phase = Phase.Start;
		private CharacterUnit.MoveUnitData move;

		protected virtual CharacterBase.UseAttackType atkType { get { return CharacterBase.UseAttackType.Attack; } }

		/// <summary>反撃技としての使用（EX耐性を見ない）か</summary>
		protected virtual bool IsExCounterMode { get { return false; } }

		/// <summary>チャクラ消費の軽減でカットインが出るか</summary>
		protected bool isChakraCutIn { get; private set; }

		/// <summary>
		/// 範囲内の対象を集める。範囲に入った生きているユニットが対象で、暗転中も見せるのも同じ顔ぶれ。
		/// </summary>
		protected virtual void SearchCheck()
		{
			// _noBlindTargets keeps every unit in range, dead ones too; targets below is the alive
			// subset used for damage.
			_noBlindTargets = GameUtility.SearchRange_Custom(paramInfo.circle, searchPos, searchRot, targetDeck);
			if(paramInfo.isNoSelf) { _noBlindTargets.Remove(unit); }
			// For a single-target range, keeps only the unit nearest to searchPos by squared
			// distance.
			if(paramInfo.isSingle) {
				CharacterUnit near = GameUtility.GetNearTarget(searchPos, _noBlindTargets, unit);
				_noBlindTargets.Clear();
				if(near != null) { _noBlindTargets.Add(near); }
			}
			targets = _noBlindTargets.FindAll(t => t.isAlive);
		}

		/// <summary>
		/// Returns false while the action is running, and true only once EndUpdate reports done in
		/// the End phase.
		/// </summary>
		public override bool Update()
		{
			switch(phase) {
				case Phase.Start: {
					Begin();
					phase = Phase.Move;
					break;
				}
				case Phase.Move: {
					// The walk does not advance until StartUpdate returns true.
					if(!StartUpdate()) { break; }
					if(!move.Update()) { break; }
					// 移動先に立っている使えるアイテムを使う
					GameManager.instance.CheckItemPoint(selectPos, true);
					// Units go first and gimmicks after in the array given to SetUserTargets.
					var modules = new List<GameUtility.IModuleAccessor>();
					foreach(CharacterUnit t in targets) { modules.Add(t); }
					foreach(IGimmick g in targetGimmicks) { modules.Add(g); }
					unit.SetUserTargets(modules.ToArray());
					PlayAction();
					phase = Phase.Action;
					break;
				}
				case Phase.Action: {
					// Waits for the attack motion to stop before results are applied.
					if(unit.isPlay()) { break; }
					Commit();
					phase = Phase.End;
					break;
				}
				case Phase.End: {
					return EndUpdate();
				}
			}
			return false;
		}

		/// <summary>対象を決め、計算し、チャクラを払い、移動を始める</summary>
		private void Begin()
		{
			unit.attackType = atkType;
			if(paramInfo == null) { paramInfo = unit.paramInfo; }
			// An empty deck lets SearchCheck run with no units instead of a null list.
			if(targetDeck == null) { targetDeck = new CharacterUnit[0]; }

			SearchCheck();

			// 前の行動の結果を消してから、この行動の結果を計算する
			unit.computeResult.Reset();
			foreach(CharacterUnit t in targets) { t.computeResult.Reset(); }

			targetGimmicks.Clear();
			// Gimmicks are searched when the range is not single, or when it is single but hit no
			// unit. For example, a single range that found one enemy gets no gimmick targets.
			if(!paramInfo.isSingle || targets.Count == 0) {
				var candidates = actionMng.gimmicks.Where(g => paramInfo.isTargetGimmick(g));
				targetGimmicks = GameUtility.SearchRange_Custom(paramInfo.circle, searchPos, searchRot, candidates);
				// A single range with several gimmicks keeps only the nearest one.
				if(paramInfo.isSingle && 1 < targetGimmicks.Count) {
					targetGimmicks = new List<IGimmick> { GameUtility.GetNearTarget(searchPos, targetGimmicks) };
				}
			}

			paramInfo.compute.DamageComputes(targets.Cast<ICalculateObject>(), targetGimmicks.OfType<ICalculateObject>(),
				IsExCounterMode, paramInfo.circle, searchPos);
			// 対象を通常攻撃の範囲に入れている味方が連鎖で一緒に攻撃する
			if(chainDeck != null && paramInfo.compute.isChainBase()) {
				// Chain damage is added per target, so an ally whose range covers two targets
				// calls ChainDamage twice. The acting unit itself is skipped.
				foreach(CharacterUnit t in targets) {
					foreach(CharacterUnit u in GameUtility.SearchChainUnit(chainDeck, t.mapPosition)) {
						if(u != unit) { u.attackInfo.compute.ChainDamage(t); }
					}
				}
			}
			// Chakra is paid after the damage computation. The returned flag decides whether the
			// reduction cut-in plays.
			isChakraCutIn = unit.ChakraConsumption(paramInfo, IsExCounterMode);

			Vector2 from = unit.viewPosition;
			// mapPosition jumps to the destination now, while MoveUnitData walks the view from the
			// old view position.
			unit.mapPosition = selectPos;
			// 移動した自分と吹き飛ばす対象は、重なったユニットを押し出す
			GameManager.instance.AddPushUnit(unit);
			// Only targets whose result has isPush are queued for pushing.
			foreach(CharacterUnit t in targets) { if(t.computeResult.isPush) { GameManager.instance.AddPushUnit(t); } }
			move = new CharacterUnit.MoveUnitData(unit, from, selectPos, false, null);
		}

		/// <summary>移動の前の演出。終わったら true</summary>
		protected virtual bool StartUpdate() { return true; }

		/// <summary>攻撃モーション</summary>
		protected virtual void PlayAction() { unit.AnimAttack(); }

		/// <summary>計算結果を反映し、当たった数だけ連鎖を数え、ギミックを置く</summary>
		private void Commit()
		{
			CharacterUnit[] valid = paramInfo.compute.ComputeCommit();
			// Adds one combo per committed unit on the other side. For example, three valid
			// enemies add three, and hit allies add none.
			foreach(CharacterUnit t in valid) {
				if(t.isDefender != unit.isDefender) { actionMng.AddCombo(unit, false); }
			}
			if(paramInfo.compute.isGimmickList) { actionMng.CreateGimmick(paramInfo, selectPos); }
			unit.AnimIdle();
		}

		/// <summary>攻撃の後の演出。終わったら true</summary>
		protected virtual bool EndUpdate() { return true; }

		public override void Destroy()
		{
			// Clears the target mark on every unit that was in range, including dead ones. The
			// Unity bool check skips units already destroyed.
			foreach(CharacterUnit t in _noBlindTargets) {
				if(t) { t.SetTargetState(false); }
			}
		}
	}
}
