/*
 * Holds a battle unit's base data: master record, stats, hp, position, wave and boss role.
 * Assigning unitData is the main entry point. It looks up the unit and its skills for the current
 * battle mode, derives hp, attack, speed and defence from level and bonuses, and refreshes the
 * alive flag. The battle mode, the PvP rates and the shared-hp callbacks must be in place before
 * that assignment, because it reads them.
 */
using UnityEngine;
using System;
using AIPattern;

/// <summary>
/// バトルユニットの基底クラス
/// マスタデータ・体力・位置など、ユニットが持つ素の情報を管理する
/// </summary>
public abstract class CharacterBase : MonoBehaviour {
	public enum UseAttackType {
		Attack,		//!< 通常攻撃
		Skill,		//!< スキル
		Secret,		//!< 奥義
	}

	/// <summary>ユニットの素の情報</summary>
	public class Info {
		public Vector2 mapPosition;
		public EntangledInt uniqueId;
		public EntangledInt hp = new EntangledInt();
		public EntangledInt maxHp = new EntangledInt();
		public EntangledInt baseHp = new EntangledInt();
		public EntangledInt max_chakra = new EntangledInt();
		public int power;
		public int spd;
		public int def;
		public Unit unit;
		public Net.CharaData unitData;
		public Skill skill;
		public Skill secret;
		public AIPatternController pattern;
	}

	/// <summary>ユニットの当たり半径</summary>
	protected const float cRadius = 30.0f;

	protected Info info = new Info();
	protected UseAttackType atkType = UseAttackType.Attack;
	protected GameConfig.BattleMode battleMode = GameConfig.BattleMode.Normal;
	/// <summary>PvP時の属性ごとの体力補正（百分率）</summary>
	protected int[] PvPAttrHPRates;
	/// <summary>体力を共有する場合、素の体力を渡して共有の値を受け取る</summary>
	protected Func<int, EntangledInt> getHPInt;
	protected Func<int, EntangledInt> getMaxHPInt;

	/// <summary>
	/// This is a cached flag that changes only through UpdateAlive.
	/// </summary>
	private bool alive = true;
	private int turn;
	private int atkTurn;
	private Vector2 _push;
	/// <summary>
	/// The rate starts at 1.0 and stays there until SetChainRate is called.
	/// </summary>
	private float _chainRate = 1.0f;
	private Wave _wave = new Wave();
	private WaveInfo.Type _enemyType = WaveInfo.Type.Normal;
	protected BossBase.Parts _bossParts = BossBase.Parts.Invalid;

	public Net.CharaData unitData {
		get { return info.unitData; }
		set {
			ExternalData ed = SingleObject<ExternalData>.instance;
			info.unitData = value;
			// The master lookup uses battleMode, so SetBattleMode has to come before this
			// assignment.
			info.unit = ed.GetUnit(value.chara_id, battleMode);
			bool pvp = battleMode == GameConfig.BattleMode.PvP;
			info.skill = ed.GetSkill(pvp ? info.unit.skillIdPvP : info.unit.skillId);
			info.secret = ed.GetSkill(pvp ? info.unit.sSkillIdPvP : info.unit.sSkillId);

			// The float is truncated when cast, so 1234.9 becomes 1234.
			int baseHp = (int)(info.unit.GetHp(value.chara_level) + value.plus_s);
			// attribute reads the info.unit set above, so this line has to follow the lookup.
			int attr = attribute;
			// PvP rates are percentages per attribute 1..5, so 120 raises the hp by a fifth.
			if(PvPAttrHPRates != null && attr == Mathf.Clamp(attr, 1, PvPAttrHPRates.Length)) {
				// The condition above holds only when attr is within 1..Length; for example, 1000
				// hp at rate 85 becomes 850.
				baseHp = Mathf.RoundToInt(baseHp * PvPAttrHPRates[attr - 1] * 0.01f);
			}
			info.baseHp = new EntangledInt(baseHp);
			// A callback receives the unshared base hp and returns the hp object the unit should
			// hold, which lets several units share one object.
			info.hp = getHPInt != null ? getHPInt(baseHp) : new EntangledInt(baseHp);
			info.maxHp = getMaxHPInt != null ? getMaxHPInt(baseHp) : new EntangledInt(baseHp);
			info.power = (int)(info.unit.GetAtk(value.chara_level) + value.plus_a);
			info.spd = (int)(info.unit.GetSpeed(value.chara_level) + value.plus_sp);
			// Defence comes only from the plus_d bonus and does not grow with level.
			info.def = (int)value.plus_d;
			// The existing chakra object is updated in place rather than replaced.
			info.max_chakra.Value = info.unit.chakuraMax;
			// hp was replaced, so the alive flag has to be computed again.
			UpdateAlive();
		}
	}

	public Unit unitInfo { get { return info.unit; } }
	public uint chara_id { get { return info.unitData != null ? info.unitData.chara_id : 0; } }
	public Skill skill { get { return info.skill; } }
	public Skill secret { get { return info.secret; } }
	public uint fieldSkillId { get { return info.unit.fieldSkillId; } }
	public int attribute { get { return info.unit != null ? info.unit.attr : 0; } }
	public int attribute2 { get { return info.unit != null ? info.unit.attr2 : 0; } }
	public int paramType { get { return info.unit.paramType; } }
	public uint[] charaTypes { get { return info.unit.charaTypes; } }

	/// <summary>
	/// This returns -1 until a unique id is assigned.
	/// </summary>
	public int uniqueId { get { return info.uniqueId != null ? info.uniqueId.Value : -1; } }

	public int hp {
		get { return info.hp.Value; }
		// Setting hp updates the alive flag, but setting maxHp does not.
		set { info.hp.Value = value; UpdateAlive(); }
	}
	public int maxHp {
		get { return info.maxHp.Value; }
		set { info.maxHp.Value = value; }
	}
	public int baseHp { get { return info.baseHp.Value; } }
	public int max_chakra { get { return info.max_chakra.Value; } }
	public int power { get { return info.power; } }
	public int spd { get { return info.spd; } }
	public int def { get { return info.def; } }
	/// <summary>
	/// A max of 0 or below gives 0 instead of dividing; 30 of 120 gives 0.25.
	/// </summary>
	public float _HpRatio { get { return maxHp <= 0 ? 0.0f : (float)hp / maxHp; } }

	/// <summary>
	/// 生存状態は UpdateAlive で更新する
	/// 体力を共有している場合、他のユニットの体力変化はここで拾う
	/// </summary>
	public bool isAlive { get { return alive; } }
	public void UpdateAlive() { alive = 0 < info.hp.Value; }

	public Vector2 mapPosition {
		get { return info.mapPosition; }
		set { info.mapPosition = value; }
	}
	public Vector2 push {
		get { return _push; }
		set { _push = value; }
	}
	public float radius { get { return cRadius; } }

	/// <summary>連鎖倍率（ActionManager がコンボ数から設定する）</summary>
	public float chainRate { get { return _chainRate; } }
	public void SetChainRate(float rate) { _chainRate = rate; }

	public int _Turn { get { return turn; } }
	public int _AtkTurn { get { return atkTurn; } set { atkTurn = value; } }
	public virtual void SetAITurn(int turn) { this.turn = turn; }

	public Wave wave { get { return _wave; } set { _wave = value; } }
	public int wIndex { get { return _wave.index; } }
	public WaveInfo.Type enemyType { get { return _enemyType; } set { _enemyType = value; } }
	public bool isDropCard { get { return _wave.drop; } }
	public int dropCardRarity { get { return _wave.info.dropRarity; } }
	public uint changeMapId { get { return _wave.info.changeMapId; } }
	public int bossId { get { return _wave.info.bossId; } }
	public bool isBeatOffPoolPosition { get { return _wave.info.poolPosition; } }
	public string mountEffectName { get { return _wave.info.mountEffect; } }

	public bool isBoss { get { return _enemyType == WaveInfo.Type.Boss; } }
	public BossBase.Parts bossParts { get { return _bossParts; } set { _bossParts = value; } }
	/// <summary>
	/// This is true for both the body and the destructible parts.
	/// </summary>
	public bool isBossParts { get { return _bossParts != BossBase.Parts.Invalid; } }

	public void SetBattleMode(GameConfig.BattleMode mode) { battleMode = mode; }

	// ダメージ計算時にリアクティブタイプの追加
	public abstract void AddReactiveType(AIReactiveType.Flag flag);

	public virtual void BattleUpdate() { }
}
