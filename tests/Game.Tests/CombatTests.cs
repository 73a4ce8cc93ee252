/*
 * Drives the battle rules through hand-built inputs. Fighter supplies a unit's stats and buffs to
 * CharacterUnitCompute, and AIChara supplies an enemy's HP ratio to AIPatternController. Each
 * damage test builds fighters, calls UpdatePassive so their passive result holds their current
 * buffs, then calls DamageComputes on a compute from Compute and reads each fighter's
 * computeResult. The constructor runs before every test and brings up a GameManager, since the
 * computation depends on the tables and random generator it loads. Dispose clears that state
 * afterwards. The remaining tests call BuffStatus, BossBoostData, the AI controller and RandomMT
 * directly.
 */
using System.Collections.Generic;
using BattleCompute;
using BattleScript;
using UnityEngine;
using Xunit;

public class CombatTests : System.IDisposable
{
	/// <summary>
	/// One fighter as the damage computation sees it (the ICalculateObject a battle unit hands to
	/// CharacterUnitCompute), with the passive result the unit rebuilds before each action.
	/// </summary>
	class Fighter : ICalculateObject
	{
		/// <summary>
		/// These are plain fields the tests set in object initialisers, and the getters below
		/// return them. Every other member reports a fixed neutral value: rates of 1, no second
		/// attribute, no types and no connect buffs.
		/// </summary>
		public int attr, hpValue, powerValue, defValue;
		/// <summary>
		/// One flag drives isAttacker, isEnemy, isDefender and isPlayer together. A Fighter is
		/// therefore either an attacking enemy or a defending player.
		/// </summary>
		public bool enemy;
		/// <summary>
		/// Receives every flag passed to AddReactiveType, in call order and with duplicates kept.
		/// </summary>
		public List<AIPattern.AIReactiveType.Flag> reactions = new List<AIPattern.AIReactiveType.Flag>();
		/// <summary>
		/// Each fighter keeps a single result object across calls, and DamageComputes writes what
		/// the fighter received into it. A fighter that was never hit keeps a null damage entry and
		/// a heal of 0.
		/// </summary>
		readonly ComputeResult result = new ComputeResult();
		/// <summary>
		/// Buffs added through the buff property, such as AddBarrier or AddProtect, reach the
		/// passive result only on the next UpdatePassive call.
		/// </summary>
		readonly BuffStatus buffStatus = new BuffStatus();
		readonly BattleItemLeagueData.Buff item = new BattleItemLeagueData.Buff();
		readonly AbilityBuff abilityBuff = new AbilityBuff(string.Empty);
		readonly PassiveStatus passiveStatus = new PassiveStatus();
		readonly BossBoostData boost = new BossBoostData();

		/// <summary>
		/// Rebuilds the passive status from scratch in a fixed order: reset it, copy in the current
		/// BuffStatus, then let the ability buff add its part. It returns this, so it can be
		/// chained after an initialiser. Call it after every buff change and before computing.
		/// </summary>
		public Fighter UpdatePassive()
		{
			passiveStatus.ResetBuffResult();
			passiveStatus.SetBuffResult(buffStatus);
			abilityBuff.AddBuff(passiveStatus);
			return this;
		}

		public ComputeResult computeResult { get { return result; } }
		public BuffStatus buff { get { return buffStatus; } }
		public BattleItemLeagueData.Buff itemBuff { get { return item; } }
		public AbilityBuff ability { get { return abilityBuff; } }
		/// <summary>
		/// Returns a new empty array on each read, so the computation never sees a connect buff.
		/// </summary>
		public ConnectBuff[] connectBuff { get { return new ConnectBuff[0]; } }
		public PassiveStatus passive { get { return passiveStatus; } }
		public BossBoostData bossBoost { get { return boost; } }
		public int attribute { get { return attr; } }
		public int attribute2 { get { return 0; } }
		public uint[] charaTypes { get { return new uint[0]; } }
		public float chainRate { get { return 1f; } }
		public int getCurrentExId { get { return -1; } }
		public Vector2 push { get; set; }
		public bool isAttacker { get { return enemy; } }
		public bool isDefender { get { return !enemy; } }
		public bool isEnemy { get { return enemy; } }
		public bool isPlayer { get { return !enemy; } }
		public bool isBossParts { get { return false; } }
		public int hp { get { return hpValue; } }
		public int power { get { return powerValue; } }
		public int def { get { return defValue; } }
		public float atkRate { get { return 1f; } }
		public float defRate { get { return 1f; } }
		public float riseRate { get { return 1f; } }
		public int lineBack { set { } }
		/// <summary>
		/// Always reports success.
		/// </summary>
		public bool ComputeCommit() { return true; }
		public void CalculateReport(ref uint id, ref bool defender) { }
		public Vector2 mapPosition { get { return Vector2.zero; } }
		public GameBattle.GameUtility.IModuleAccessor getModule { get { return null; } }
		public void AddReactiveType(AIPattern.AIReactiveType.Flag flag) { reactions.Add(flag); }
	}

	/// <summary>An enemy as its AI pattern reads it.</summary>
	class AIChara : AIPattern.IAIPatternChara
	{
		/// <summary>
		/// The fraction of HP left, where 1 means full. The AI test lowers it to 0.4 to fall below
		/// the 50 threshold.
		/// </summary>
		public float hpRatio = 1f;
		public float _HpRatio { get { return hpRatio; } }
		public int _Turn { get { return 1; } }
		public string _Name { get { return "enemy"; } }
		public AIPattern.AIType.Type _DefaultAI { get { return AIPattern.AIType.Type.Target; } }
		public bool _IsSkillSeal { get { return false; } }
		public int AIID { get { return 1; } }
		public int _ReactiveType { get { return 0; } }
		public IEnumerable<CharacterUnit> _AllCurrentDeck { get { return new CharacterUnit[0]; } }
	}

	/// <summary>
	/// Builds one AI state with the given sequence id and state type, holding a single pattern
	/// entry whose action is the one given. Transits are left empty for the caller to fill.
	/// </summary>
	static AIPattern.AIPatternDataList AIState(int seqId, AIPattern.StateType.Type type, AIPattern.AIAction.Type action)
	{
		var state = new AIPattern.AIPatternDataList { m_SeqId = seqId, m_StateType = (int)type };
		var sub = new AIPattern.AIPatternData();
		sub.m_Data.m_Action = action;
		state.m_AIPattenData.Add(sub);
		return state;
	}

	public CombatTests()
	{
		// Starts from a blank engine host, so nothing from a previous test remains.
		EngineHost.Reset();
		// The battle scene's manager object: Start reads the rule tables (BuffStatus, attribute and
		// critical rates) and its first load step seeds the battle's random generator.
		var go = new GameObject("GameManager");
		go.AddComponent<GameReferenceContainer>();
		go.AddComponent<BattleViewerSetting>();
		go.AddComponent<BattlePageManager>();
		go.AddComponent<GameManager>();
		// Running frames here makes Start and the first load step happen before the test body
		// reads what they set up.
		EngineHost.RunFrames(10);
	}

	public void Dispose()
	{
		// Resets again so that the GameManager built for this test does not carry over into the
		// next one.
		EngineHost.Reset();
	}

	/// <summary>
	/// Sets the owner before the script, the order every test uses. Callers then pass targets to
	/// DamageComputes.
	/// </summary>
	static CharacterUnitCompute Compute(ICalculateObject owner, string script)
	{
		var compute = new CharacterUnitCompute();
		compute.SetOwner(owner);
		compute.SetScriptDetail(script);
		return compute;
	}

	[Fact]
	public void RandomMTGivesReferenceSequenceForDefaultSeed()
	{
		// MT19937 seeded with 5489 (the reference default seed) starts with these outputs.
		var mt = new Utility.RandomMT(5489u);
		// Each call advances the generator by one output, so these asserts only hold in this
		// order.
		Assert.Equal(3499211612u, mt.GenrandInt32());
		Assert.Equal(581869302u, mt.GenrandInt32());
		Assert.Equal(3890346734u, mt.GenrandInt32());
		Assert.Equal(3586334585u, mt.GenrandInt32());
		Assert.Equal(545404204u, mt.GenrandInt32());
	}

	[Fact]
	public void AttackOnAdvantagedAttributeDealsOneAndAHalfTimesLessDefence()
	{
		// An enemy (enemies never land criticals) of attribute 1 hits a player of attribute 2,
		// which attribute 1 beats: 1000 attack x1.0 x1.5 - 100 defence.
		var enemy = new Fighter { attr = 1, powerValue = 1000, hpValue = 5000, enemy = true }.UpdatePassive();
		var player = new Fighter { attr = 2, defValue = 100, hpValue = 5000 }.UpdatePassive();

		int hits = Compute(enemy, "AtkDownKiller(2.0,1.0)").DamageComputes(new[] { player }, null, false, null, Vector2.zero);

		// mainS matches the 1.0 factor, since 1000 - 100 = 900, and mainE matches the 1.5 factor,
		// since 1500 - 100 = 1400. attr holds the attacker's attribute, 1.
		DamageResult damage = player.computeResult.damage;
		Assert.Equal(1, hits);
		Assert.Equal(900, damage.mainS);
		Assert.Equal(1400, damage.mainE);
		Assert.Equal(1, damage.attr);
		Assert.False(damage.critical);
		// Only targets receive a damage entry, so the attacker's own entry stays null.
		Assert.Null(enemy.computeResult.damage);
	}

	[Fact]
	public void AttackScriptInNameColonFormDealsItsMultiplier()
	{
		// The normal attack's form "attack:x<rate>" (as CharacterUnit sets "attack:x1"): the same hit
		// as above at twice the rate, 1000 attack x2.0 (x1.5) - 100 defence.
		var enemy = new Fighter { attr = 1, powerValue = 1000, hpValue = 5000, enemy = true }.UpdatePassive();
		var player = new Fighter { attr = 2, defValue = 100, hpValue = 5000 }.UpdatePassive();

		CharacterUnitCompute compute = Compute(enemy, "attack:x2");
		Assert.True(compute.isDamageScript());
		Assert.Equal(1, compute.DamageComputes(new[] { player }, null, false, null, Vector2.zero));
		// The multiplier applies before defence is taken off: 2000 - 100 = 1900 and 3000 - 100 =
		// 2900.
		Assert.Equal(1900, player.computeResult.damage.mainS);
		Assert.Equal(2900, player.computeResult.damage.mainE);
	}

	[Fact]
	public void AtkUpRaisesRankAndRunsOutAfterItsTurns()
	{
		var buff = new BuffStatus();
		// Grants rank 2 for 3 turns. Rank 2 reads back as a rate of 4/3 from the table loaded at
		// setup.
		Assert.True(buff.AddAtkUp(2, 3));
		Assert.Equal(1.3333334f, BuffStatus.gGetAtkUpRate(buff.GetAtkUpIdx()));

		// The turn on which it was given does not count.
		buff.TurnUpdate();
		Assert.Equal(3, buff.GetAtkUpTurn());
		// Two more updates leave the buff active. The fourth update clears it and returns the rank
		// index to 0.
		buff.TurnUpdate();
		buff.TurnUpdate();
		Assert.True(buff.isAtkUp());
		buff.TurnUpdate();
		Assert.False(buff.isAtkUp());
		Assert.Equal(0, buff.GetAtkUpIdx());
	}

	[Fact]
	public void MultiplyDamageBoostLastsItsTurnsThenIsGone()
	{
		var data = new BossBoostData();
		// boostParam1 of 50 is added as a percentage to 1, which gives 1.5 times damage.
		data.SetBoost(new BossBoost { boostType = BossBoost.BoostType.MultiplyDamage, boostTurn = 1, boostParam1 = 50 });
		Assert.Equal(1.5f, data.GetMultiplyDamage());

		// A one-turn boost survives the first TurnNext and ends on the second, so the turn it was
		// set on is not counted. isBoost turns false once nothing remains.
		data.TurnNext();
		Assert.Equal(1.5f, data.GetMultiplyDamage());
		data.TurnNext();
		Assert.Equal(1.0f, data.GetMultiplyDamage());
		Assert.False(data.isBoost);
	}

	[Fact]
	public void HealScriptHealsTheTargetNotTheUser()
	{
		var healer = new Fighter { attr = 1, hpValue = 1000 }.UpdatePassive();
		var ally = new Fighter { attr = 3, hpValue = 1000 }.UpdatePassive();

		Compute(healer, "Heal(300)").DamageComputes(new[] { ally }, null, false, null, Vector2.zero);

		// Heal(300) gives 300 to the target and nothing to the user, and it writes no damage
		// entry.
		Assert.Equal(300, ally.computeResult.heal);
		Assert.Equal(0, healer.computeResult.heal);
		Assert.Null(ally.computeResult.damage);

		// '@' turns the same script on its user.
		var self = new Fighter { attr = 1, hpValue = 1000 }.UpdatePassive();
		var other = new Fighter { attr = 3, hpValue = 1000 }.UpdatePassive();
		Compute(self, "@Heal(300)").DamageComputes(new[] { other }, null, false, null, Vector2.zero);
		Assert.Equal(300, self.computeResult.heal);
		Assert.Equal(0, other.computeResult.heal);
	}

	[Fact]
	public void EnemyAIMovesToItsLowHpStateOnceHpFalls()
	{
		// Init attacks; after each action the HP transit picks the lowest threshold at or above
		// the HP percentage: 100 keeps attacking, 50 goes to the state that stops.
		var init = AIState(1, AIPattern.StateType.Type.Init, AIPattern.AIAction.Type.Attack);
		init.m_Transit.m_Type = (int)AIPattern.TransitType.Type.Hp;
		init.m_Transit.m_Next.Add(new AIPattern.AIPatternTransit.Transit { m_Num = 100, m_Id = 1 });
		init.m_Transit.m_Next.Add(new AIPattern.AIPatternTransit.Transit { m_Num = 50, m_Id = 2 });
		var pattern = new AIPattern.AIPatternList();
		pattern.m_AIPatternList.Add(init);
		pattern.m_AIPatternList.Add(AIState(2, AIPattern.StateType.Type.None, AIPattern.AIAction.Type.Stop));
		var chara = new AIChara();
		var ai = new AIPattern.AIPatternController(chara, pattern);
		// Before any action has finished, the Init state's Attack is returned.
		Assert.Equal(AIPattern.AIAction.Type.Attack, ai.GetAction());

		// A turn ends with OnFinishAction and then UpdateState. At 100% HP the lowest threshold at
		// or above it is 100, which leads back to state 1.
		ai.OnFinishAction();
		ai.UpdateState();
		Assert.Equal(AIPattern.AIAction.Type.Attack, ai.GetAction());

		// At 40% HP both 100 and 50 are at or above it. The lower one, 50, sends the AI to state
		// 2.
		chara.hpRatio = 0.4f;
		ai.OnFinishAction();
		ai.UpdateState();
		Assert.Equal(AIPattern.AIAction.Type.Stop, ai.GetAction());
		Assert.Equal(99, ai.GetTurn());
	}

	[Fact]
	public void GuardsTakeTheHit()
	{
		var enemy = new Fighter { attr = 1, powerValue = 1000, hpValue = 5000, enemy = true }.UpdatePassive();
		// Guard buffs are added before UpdatePassive so that the passive result carries them.
		var barrier = new Fighter { attr = 2, defValue = 100, hpValue = 5000 };
		barrier.buff.AddBarrier(1, 3);
		barrier.UpdatePassive();
		var protect = new Fighter { attr = 2, defValue = 100, hpValue = 5000 };
		protect.buff.AddProtect(1, 3);
		protect.UpdatePassive();

		Compute(enemy, "AtkDownKiller(2.0,1.0)").DamageComputes(new[] { barrier, protect }, null, false, null, Vector2.zero);

		// With the same hit as the attribute test, barrier leaves 400 of the 1400 and protect
		// leaves 0. One hit uses up each guard, so both buffs are gone afterwards.
		Assert.Equal(400, barrier.computeResult.damage.mainE);
		Assert.True(barrier.computeResult.damage.isBarrier);
		Assert.False(barrier.buff.isBarrier());
		Assert.Equal(0, protect.computeResult.damage.mainE);
		Assert.True(protect.computeResult.damage.isProtect);
		Assert.False(protect.buff.isProtect());
	}

	[Fact]
	public void GimmickSkillScriptPlacesAPoisonFieldForTheSkillsTurns()
	{
		var owner = new Fighter { attr = 1, hpValue = 1000 }.UpdatePassive();
		var compute = new CharacterUnitCompute();
		compute.SetOwner(owner);
		// Poison of 30 on map gimmick 5 with a life of 3, placed by a skill of 2 turns.
		compute.SetSkill(new Skill { script = "GimmickPoison(30,5,3)", turn = 2 }, CharacterBase.UseAttackType.Skill);

		// SetSkill alone fills gimmickList from the script, with no call to DamageComputes. The
		// nullable turn takes the skill's 2.
		Gimmick.Data poison = Assert.Single(compute.gimmickList);
		Assert.Equal(Gimmick.Type.Poison, poison.type);
		Assert.Equal(30, poison.param1);
		Assert.Equal(5, poison.mapGimmickId);
		Assert.Equal(3, poison.life);
		Assert.Equal(2, poison.turn.Value);
		// A gimmick script is not a damage script, so it would not reach gimmicks in range.
		Assert.False(compute.isDamageScript());
	}

	[Fact]
	public void OnlyDamageScriptsReachGimmicks()
	{
		// A gimmick in range takes part in the computation only for a damaging skill; this is also
		// what lets the touch manager offer gimmicks as targets.
		var enemy = new Fighter { attr = 1, powerValue = 1000, hpValue = 5000, enemy = true }.UpdatePassive();
		var player = new Fighter { attr = 2, defValue = 100, hpValue = 5000 }.UpdatePassive();
		var gimmick = new Fighter { attr = 2, hpValue = 5000 }.UpdatePassive();

		CharacterUnitCompute attack = Compute(enemy, "AtkDownKiller(2.0,1.0)");
		Assert.True(attack.isDamageScript());
		// The count includes the gimmick: 1 player plus 1 gimmick gives 2.
		Assert.Equal(2, attack.DamageComputes(new[] { player }, new[] { gimmick }, false, null, Vector2.zero));
		// The gimmick has no defence, so it takes the full upper value: 1500 - 0 = 1500.
		Assert.Equal(1500, gimmick.computeResult.damage.mainE);

		var healed = new Fighter { attr = 2, hpValue = 5000 }.UpdatePassive();
		CharacterUnitCompute heal = Compute(enemy, "Heal(300)");
		Assert.False(heal.isDamageScript());
		heal.DamageComputes(new[] { player }, new[] { healed }, false, null, Vector2.zero);
		// Heal is not a damage script, so the unit passed in the gimmick slot gets nothing.
		Assert.Equal(0, healed.computeResult.heal);
	}

	[Fact]
	public void OneShotBoostsFireOnceAndImmunityFollowsItsMask()
	{
		var data = new BossBoostData();
		data.SetBoost(new BossBoost { boostType = BossBoost.BoostType.FullHeal });
		data.SetBoost(new BossBoost { boostType = BossBoost.BoostType.ImmuneDebuff, boostTurn = 2,
			boostParam1 = BossBoost.GetImmuneMask(BossBoost.ImmuneType.NotAction, BossBoost.ImmuneType.SlipDamage) });

		// FullHeal answers true on its first query only, because that query uses it up.
		Assert.True(data.IsFullHeal());
		Assert.False(data.IsFullHeal());
		// GetImmuneMask packs the listed types into boostParam1, and only those two give immunity.
		Assert.True(data.IsImmuneDebuff(BossBoost.ImmuneType.NotAction));
		Assert.True(data.IsImmuneDebuff(BossBoost.ImmuneType.SlipDamage));
		Assert.False(data.IsImmuneDebuff(BossBoost.ImmuneType.DownAtk));
		// isBoost stays true because the two-turn immunity remains after the full heal has been
		// used.
		Assert.True(data.isBoost);
	}
}
