/*
 * Drives an enemy unit from its AI pattern on a turn countdown. WaveTurn loads the first count,
 * AIPreRefresh lowers it once per enemy turn, and at zero GetAIActionInfo asks the pattern for one
 * action and marks the enemy as acted. AIRefresh then advances the pattern state, loads the next
 * count and clears the flag. Attacks become attack info aimed by the AI type, while summon,
 * change, resurrect and buff actions run at once through the game manager. A floating label shows
 * the remaining count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using AIPattern;
using GameBattle;

/// <summary>
/// 敵ユニット
/// AIパターンに従い、ターン数を数えて行動する
/// </summary>
public class CharacterEnemy : CharacterUnit, IAIPatternChara {
	private static readonly Vector3 cTurnLabelOffset = new Vector3(0.0f, 30.0f, 0.0f);

	private IEnumerable<CharacterUnit> _allCurrentDeck;
	/// <summary>
	/// The label is built lazily from this callback on the first BattleUpdate.
	/// </summary>
	private Func<UILabel> labelCreate;
	private UILabel turnLabel;
	private bool resurrected = false;
	/// <summary>
	/// This allows one action per countdown: GetAIActionInfo sets it, and AIRefresh and WaveTurn
	/// clear it.
	/// </summary>
	private bool acted = false;
	/// <summary>
	/// This replaces paramInfo only while the attack type is Skill.
	/// </summary>
	private AttackParamInfo aiSkillInfo;

	public override bool isAttacker { get { return true; } }
	public override bool isDefender { get { return false; } }
	public override bool isEnemy { get { return true; } }
	public override bool isPlayer { get { return false; } }
	public override bool isPlayerControl { get { return false; } }

	public override AttackParamInfo paramInfo {
		get { return atkType == UseAttackType.Skill && aiSkillInfo != null ? aiSkillInfo : base.paramInfo; }
	}

	#region IAIPatternChara
	public string _Name { get { return cacheObj.name; } }
	public AIType.Type _DefaultAI { get { return AIType.Type.Target; } }
	public bool _IsSkillSeal { get { return buff.isSkillBind(); } }
	public int AIID { get { return (int)unitInfo.aiid; } }
	public int _ReactiveType { get { return reactiveType; } }
	public IEnumerable<CharacterUnit> _AllCurrentDeck { get { return _allCurrentDeck; } }
	#endregion

	private AIPatternController pattern { get { return info.pattern; } }

	public void SetAllCurrentDeck(IEnumerable<CharacterUnit> deck) { _allCurrentDeck = deck; }
	public void SetLabelCreateCall(Func<UILabel> callback) { labelCreate = callback; }

	public override void SetUnitData(Net.CharaData unitData) {
		base.SetUnitData(unitData);
		// The AI data is chosen by unitInfo.aiid, so the unit data must already be set.
		info.pattern = new AIPatternController(this, SingleObject<ExternalData>.instance.GetAIData((int)unitInfo.aiid));
	}

	public override void AddReactiveType(AIReactiveType.Flag flag) {
		// Flags build up until ResetReactiveType runs in AIRefresh.
		reactiveType |= (int)flag;
	}

	//---------------------------------------//
	//                 AI                    //
	//---------------------------------------//
	public override void WaveTurn() {
		SetAITurn(pattern.GetFirstTurn());
		acted = false;
		// 出てきたターンに攻撃されても受けられるよう、パッシブを計算しておく
		UpdatePassiveStatus();
	}

	/// <summary>
	/// With a count of 2, two AIPreRefresh calls bring it to 0, and only then does the enemy act.
	/// </summary>
	public override bool IsAITurn() { return isAlive && _Turn <= 0; }
	public override bool IsResurrected() { return resurrected; }
	public override bool IsActionWait() { return isAlive && 0 < _Turn; }

	public override void AIPreRefresh() {
		if(!isAlive) { return; }
		// The count goes down once per enemy turn and stops at zero, when the enemy acts.
		if(0 < _Turn) { SetAITurn(_Turn - 1); }
	}

	public override void AIRefresh() {
		// An enemy that has not acted keeps its pattern state, so the countdown alone does not
		// advance the pattern.
		if(!isAlive || !acted) { return; }

		pattern.OnFinishAction();
		// The main state advances only when the sub state reports no update.
		if(!pattern.UpdateSubState()) { pattern.UpdateState(); }
		SetAITurn(pattern.GetTurn());
		ResetReactiveType();
		acted = false;
	}

	public override ActionManager.ActionInfo GetAIActionInfo() {
		if(!IsAITurn() || acted) { return null; }
		// The flag is set before the switch, so even a summon action blocks a second call in the
		// same turn.
		acted = true;

		GameManager gm = GameManager.instance;
		switch(pattern.GetAction()) {
			case AIAction.Type.Attack: {
				attackType = UseAttackType.Attack;
				return CreateAttackInfo();
			}
			case AIAction.Type.Skill: {
				Skill skill = SingleObject<ExternalData>.instance.GetSkill(pattern.GetActionSkillId());
				// The skill info is rebuilt on each skill action from the id the pattern chose.
				aiSkillInfo = new AttackParamInfo(this, skill, UseAttackType.Skill);
				// AI skills cost no chakra, so the type is set without the chakra check.
				atkType = UseAttackType.Skill;
				pattern.IncrementSkillCount();
				AnimEx_Idle();
				return CreateAttackInfo();
			}
			case AIAction.Type.Escape: {
				return new EscapeInfo();
			}
			case AIAction.Type.Change: {
				gm.ChangeEmUnit(this, pattern.GetCharacterId0(), pattern.GetLevel0());
				break;
			}
			case AIAction.Type.Resurrect: {
				gm.ResurrectEmUnit(pattern.GetCharacterId0());
				break;
			}
			case AIAction.Type.Create: {
				gm.CreateEmUnit(this, pattern.GetCharacterId0(), pattern.GetLevel0(), pattern.GetMax0());
				break;
			}
			case AIAction.Type.Split: {
				gm.CreateEmUnit(this, pattern.GetCharacterId0(), pattern.GetLevel0(), pattern.GetMax0());
				gm.CreateEmUnit(this, pattern.GetCharacterId1(), pattern.GetLevel1(), pattern.GetMax1());
				gm.CreateEmUnit(this, pattern.GetCharacterId2(), pattern.GetLevel2(), pattern.GetMax2());
				// After its three spawns, the splitting enemy drops to 0 hp and is hidden.
				hp = 0;
				HideDeadAction();
				break;
			}
			case AIAction.Type.Buff: {
				gm.BuffEmUnit(pattern.GetCharacterId0(),
					pattern.GetBuffAtkUpValue(), pattern.GetBuffAtkUpTurn(),
					pattern.GetBuffProtectValue(), pattern.GetBuffProtectTurn(),
					pattern.GetBuffBarrierValue(), pattern.GetBuffBarrierTurn());
				break;
			}
		}
		// Stop and the summon-type actions leave nothing for the action manager to play.
		return null;
	}

	/// <summary>AIが決めた攻撃の情報を作る（攻撃の種類は選び直さない）</summary>
	private ActionManager.ActionInfo CreateAttackInfo() {
		AttackParamInfo param = paramInfo;
		AttackInfo ai = GetAttackInfo();
		ai.searchRot = param.circle.circleAngle;
		ai.targetDeck = select(this, param.targetType);
		ai.paramInfo = param;

		// A Floor AI aims at a fixed map point instead of a unit.
		if(pattern.GetAIType() == AIType.Type.Floor) {
			ai.selectPos = Map.ToPosition(pattern.GetAttackPoint());
			ai.searchPos = ai.selectPos + param.circle.OffsetToVector2();
			return ai;
		}

		CharacterUnit target = SelectTarget(ai.targetDeck) ?? GameUtility.GetNearTarget<CharacterUnit>(mapPosition, ai.targetDeck, this);
		// When there is no target, the enemy aims at its own position.
		Vector2 point = target ? target.mapPosition : mapPosition;
		ai.selectPos = moveAreaCall(this, point);
		// The search centre is shifted by the circle offset in map coordinates.
		ai.searchPos = ai.selectPos + param.circle.OffsetToVector2();
		return ai;
	}

	/// <summary>AIタイプに合わせて狙う相手を選ぶ。null なら通常の選び方に任せる</summary>
	private CharacterUnit SelectTarget(IEnumerable<CharacterUnit> deck) {
		if(deck == null) { return null; }
		// Destroyed and dead units are dropped before choosing.
		var alive = deck.Where(u => u && u.isAlive).ToList();
		if(alive.Count == 0) { return null; }

		Vector2 p = mapPosition;
		AIType.Type type = pattern.GetAIType();
		switch(type) {
			// OrderBy is stable, so on a tie the unit that comes first in the deck wins.
			case AIType.Type.LowHP: return alive.OrderBy(u => u.hp).First();
			case AIType.Type.LowMaxHP: return alive.OrderBy(u => u.maxHp).First();
			case AIType.Type.FarTarget: return alive.OrderByDescending(u => (u.mapPosition - p).sqrMagnitude).First();
			case AIType.Type.MinRange: return alive.OrderBy(u => u.range).First();
			case AIType.Type.MaxRange: return alive.OrderByDescending(u => u.range).First();
			case AIType.Type.Attr1:
			case AIType.Type.Attr2:
			case AIType.Type.Attr3:
			case AIType.Type.Attr4:
			case AIType.Type.Attr5: {
				// The nearest unit of the wanted attribute, or none to fall back to the nearest.
				int attr = type - AIType.Type.Attr1 + 1;
				return alive.Where(u => u.attribute == attr).OrderBy(u => (u.mapPosition - p).sqrMagnitude).FirstOrDefault();
			}
		}
		// Other AI types return null, and the caller then takes the nearest target.
		return null;
	}

	//---------------------------------------//
	//              召喚系の行動              //
	//---------------------------------------//
	/// <summary>親の敵と入れ替わる（親は消える）</summary>
	public void Change(CharacterEnemy parent) {
		mapPosition = parent.mapPosition;
		dir = parent.dir;
		// The copied wave carries the parent's drop and wave data over to the replacement.
		wave = parent.wave;
		parent.hp = 0;
		parent.HideDeadAction();
	}

	/// <summary>親の周囲 min～max の距離に出現する</summary>
	public void Create(CharacterEnemy parent, float min, float max) {
		float rot = UnityEngine.Random.Range(0.0f, Mathf.PI * 2.0f);
		// The spawn lands at a random angle, at a distance in the range min to max.
		mapPosition = parent.mapPosition + GameUtility.VectorRotateRad(Vector2.up, rot) * UnityEngine.Random.Range(min, max);
		dir = parent.dir;
	}

	/// <summary>体力を全快して復活する（カードは再びドロップしない）</summary>
	public void Ressurect() {
		resurrected = true;
		buff.DebuffReset();
		// hp is set through the property, so the alive flag comes back on.
		hp = maxHp;
		MountController();
	}

	public void Buff(int atkUpValue, int atkUpTurn, int protectValue, int protectTurn, int barrierValue, int barrierTurn) {
		// A value of zero or below skips that buff.
		if(0 < atkUpValue) { buff.AddAtkUp(atkUpValue, atkUpTurn); }
		if(0 < protectValue) { buff.AddProtect(protectValue, protectTurn); }
		if(0 < barrierValue) { buff.AddBarrier(barrierValue, barrierTurn); }
	}

	//---------------------------------------//
	//             ターン数の表示             //
	//---------------------------------------//
	public override void BattleUpdate() {
		base.BattleUpdate();
		// The label is created again after DeadUpdate destroys it.
		if(!turnLabel && labelCreate != null) { turnLabel = labelCreate(); }
		if(!turnLabel) { return; }

		bool view = isFieldMount && isAlive;
		// SetActive is called only when the state actually changes.
		if(turnLabel.cachedGameObject.activeSelf != view) { turnLabel.cachedGameObject.SetActive(view); }
		if(!view) { return; }

		turnLabel.text = _Turn.ToString();
		turnLabel.cachedTransform.position = HeadPosition;
		// The 30-unit lift is added in local space, after the world position has been placed at
		// the head.
		turnLabel.cachedTransform.localPosition += cTurnLabelOffset;
	}

	public override void DeadUpdate() {
		base.DeadUpdate();
		// The label is made again by BattleUpdate if the enemy is resurrected.
		if(turnLabel) { Destroy(turnLabel.cachedGameObject); }
		turnLabel = null;
	}

	public override void UnMountController() {
		base.UnMountController();
		// The label is only hidden here, so BattleUpdate can show it again.
		if(turnLabel) { turnLabel.cachedGameObject.SetActive(false); }
	}
}
