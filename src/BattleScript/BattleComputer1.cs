/*
 * Holds the data model for passive effects in battle. PassiveStatus is an accumulator:
 * ResetBuffResult restores neutral values, then buff sources add into it through SetBuffResult,
 * FixGimmickResult and the AddBuff methods of FieldBuff, BuddyBuff, AbilityBuff and ConnectBuff.
 * Each AddBuff walks its parsed Param entries and lets the entries of its passive type write to
 * the status. Each buff class parses its script in the constructor and has its Param entries write
 * the results into a private Info, which read-only properties expose. FieldBuff scales its values
 * by distance from its owner, and ConnectBuff acts only while SetUnit has found matching partner
 * units.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BattleCompute;
using GameBattle;  //タプル

namespace BattleScript {

	/// <summary>
	/// ResetBuffResult puts criticalRise, relief, speedRate, attrBoost and every attrRelief entry
	/// back to 1, and the other numeric fields back to 0.
	/// </summary>
	public class PassiveStatus {

        /// <summary>
        /// 攻撃力変動値
        /// </summary>
        public int atkRise = 0;

        public float criticalRise = 1f;

        public List<DetailScript> atkBuffs = new List<DetailScript>();


        /**
         * 軽減率
         */

        public int turn = 0;
        /// <summary>
        /// Shared and per-type parts of the turn boost; GetTurnBoostValue adds the shared part to
        /// the part for the attack type.
        /// </summary>
        public int skill_turn = 0;
        public int secret_turn = 0;

        /// <summary>
        /// Five entries, created by the first ResetBuffResult and set to 1 there; the array is null
        /// until then.
        /// </summary>
        public float[] attrRelief;
        public float relief = 1f;

        /// <summary>連撃時のダメージ倍率</summary>
        public List<DetailScript> chainBuffs = new List<DetailScript>();

        public int speedFix = 0;
        public float speedRate = 1f;

        /**  属性強化  */

        public float attrBoost = 1f;


        /**
         * 耐性
         */

        public float resAtkDown = 0f;
        public float resSlip = 0f;
        public float resHealBind = 0f;
        public float resBind = 0f;
        public float resSkillBind = 0f;
        public float resChangeBind = 0f;
        public float resChakraBind = 0f;



        public float scapeGoat = 0f;

        /// <summary>
        /// Counter settings keyed by unit; ResetBuffResult clears them.
        /// </summary>
        public Dictionary<CharacterUnit, CounterParam> attackCounter = new Dictionary<CharacterUnit, CounterParam>();

        public float attackCounterSensor = 0f;

        public float scapeGoatSensor = 0f;

        public bool protectSensor = false;

        public class CounterParam
        {
            public float rate;
            public float rnd;
        }

        public GimmickParam gp = new GimmickParam();

        /// <summary>
        /// Gimmick values are gathered apart from buffs and reach the totals only through
        /// FixGimmickResult, and only while valid is true.
        /// </summary>
        public class GimmickParam
        {
            public float scapeGoat = 0f;
            public float attrBoost = 0f;
            public bool valid = true;

            public List<Gimmick.IGimmick> gimmicks = new List<Gimmick.IGimmick>();

            public void Reset()
            {
                this.valid = true;
                this.scapeGoat = 0f;
                this.attrBoost = 0f;
                this.gimmicks.Clear();
            }

            /// <summary>
            /// Passes the current valid flag to each collected gimmick, last to first, then empties
            /// the list so each gimmick is checked once per collection.
            /// </summary>
            public void Refresh()
            {
                for(int i = this.gimmicks.Count - 1; 0 <= i; i--)
                {
                    this.gimmicks[i].CheckGrant(valid);
                }
                this.gimmicks.Clear();
            }
        }

        /// <summary>
        /// Damage, heal and probability boosts each have a shared part plus Skill and Secret parts,
        /// which the matching Get…Value method combines.
        /// </summary>
        public float dmgBoost = 0f;
        public float skill_dmgboost = 0f;
        public float secret_dmgboost = 0f;

        public float healBoost = 0f;
        public float skill_healBoost = 0f;
        public float secret_healBoost = 0f;

        public float probBoost = 0f;
        public float skill_probBoost = 0f;
        public float secret_probBoost = 0f;

        public void ResetBuffResult()
        {
            this.resAtkDown = 0f;
            this.resSlip = 0f;
            this.resHealBind = 0f;
            this.resBind = 0f;
            this.resSkillBind = 0f;
            this.resChangeBind = 0f;
            this.resChakraBind = 0f;

            this.attackCounter.Clear();
            this.scapeGoat = 0f;
            this.attackCounterSensor = 0f;
            this.scapeGoatSensor = 0f;
            this.protectSensor = false;

            this.atkRise = 0;
            this.criticalRise = 1f;

            this.turn = 0;
            this.skill_turn = 0;
            this.secret_turn = 0;

            this.relief = 1f;
            this.speedFix = 0;
            this.speedRate = 1f;

            this.attrBoost = 1f;
            this.dmgBoost = 0f;
            this.skill_dmgboost = 0f;
            this.secret_dmgboost = 0f;
            this.healBoost = 0f;
            this.skill_healBoost = 0f;
            this.secret_healBoost = 0f;
            this.probBoost = 0f;
            this.skill_probBoost = 0f;
            this.secret_probBoost = 0f;

            // The array is allocated once and reused, so later resets rewrite its entries rather
            // than replace it.
            if (this.attrRelief == null) this.attrRelief = new float[5];
            for (int i = 0; i < 5; i++)
            {
                this.attrRelief[i] = 1f;
            }
            this.atkBuffs.Clear();
            this.chainBuffs.Clear();

            this.gp.Reset();
        }

        public void SetBuffResult(BuffStatus buff)
        {
            // Each field grows only when the buff reports that effect, using a rate from the
            // static BuffStatus tables at the buff's index. The values add up rather than
            // overwrite, so buffs stack: resist rates 0.2 and 0.3 leave resSlip at 0.5 after a
            // reset.
            this.scapeGoat += buff.isScapeGoat() ? BuffStatus.gGetScapeGoatRate(buff.GetScapeGoatIdx()) : 0f;
            this.resAtkDown += buff.isResAtkDown() ? BuffStatus.gGetResistRate(buff.GetResAtkDownIdx()) : 0f;
            this.resSlip += buff.isResSlip() ? BuffStatus.gGetResistRate(buff.GetResSlipIdx()) : 0f;
            this.resHealBind += buff.isResHealBind() ? BuffStatus.gGetResistRate(buff.GetResHealBindIdx()) : 0f;
            this.resBind += buff.isResBind() ? BuffStatus.gGetResistRate(buff.GetResBindIdx()) : 0f;
            this.resSkillBind += buff.isResSkillBind() ? BuffStatus.gGetResistRate(buff.GetResSkillBindIdx()) : 0f;
            this.resChangeBind += buff.isResChangeBind() ? BuffStatus.gGetResistRate(buff.GetResChangeBindIdx()) : 0f;
            this.resChakraBind += buff.isResChakraBind() ? BuffStatus.gGetResistRate(buff.GetResChakraBindIdx()) : 0f;
        }

        // ギミックの影響を反映する
        public void FixGimmickResult()
        {
            // 無効なら何もしない
            if (!this.gp.valid) return;

            // Additive, so a second call before the next reset counts the gimmick values twice.
            // gp.attrBoost 0.2 on top of the reset value 1 gives attrBoost 1.2.
            this.scapeGoat += gp.scapeGoat;
            this.attrBoost += gp.attrBoost;
        }

        /// <summary>
        /// Only Skill and Secret get a boost; any other type gets 0 even when turn is set. For
        /// example, turn 1 and skill_turn 2 give 3 for Skill.
        /// </summary>
        public int GetTurnBoostValue(CharacterBase.UseAttackType type)
        {
            switch (type)
            {
                case CharacterBase.UseAttackType.Skill:
                    return this.turn + this.skill_turn;
                case CharacterBase.UseAttackType.Secret:
                    return this.turn + this.secret_turn;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Same rule as GetTurnBoostValue: dmgBoost 0.1 with secret_dmgboost 0.25 gives 0.35 for
        /// Secret.
        /// </summary>
        public float GetDmgBoostValue(CharacterBase.UseAttackType type)
        {
            switch (type)
            {
                case CharacterBase.UseAttackType.Skill:
                    return this.dmgBoost + this.skill_dmgboost;
                case CharacterBase.UseAttackType.Secret:
                    return this.dmgBoost + this.secret_dmgboost;
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Same shared-plus-type rule; attack types other than Skill and Secret get 0.
        /// </summary>
        public float GetHealBoostValue(CharacterBase.UseAttackType type)
        {
            switch (type)
            {
                case CharacterBase.UseAttackType.Skill:
                    return this.healBoost + this.skill_healBoost;
                case CharacterBase.UseAttackType.Secret:
                    return this.healBoost + this.secret_healBoost;
                default:
                    return 0f;
            }
        }

        public float GetProbBoostValue(CharacterBase.UseAttackType type)
        {
            switch (type)
            {
                case CharacterBase.UseAttackType.Skill:
                    return this.probBoost + this.skill_probBoost;
                case CharacterBase.UseAttackType.Secret:
                    return this.probBoost + this.secret_probBoost;
                default:
                    return 0f;
            }
        }

    }
}

namespace BattleScript {

	/// <summary>
	/// Common base holding the parsed script and an attribute/type target filter.
	/// </summary>
	public abstract class BaseBuff {

        protected Param _param;

        protected int attrMask;
        protected int typeMask;

        /// <summary>
        /// stateParam is the attribute filter and stateParam2 the type filter. A buff that never
        /// calls this keeps both at 0 and so matches every target.
        /// </summary>
        protected void SetMask(PassiveSkill ps)
        {
            attrMask = ps.stateParam;
            typeMask = ps.stateParam2;
        }

        /// <summary>
        /// A filter of 0 matches anything. Otherwise the value must equal the target's attribute or
        /// paramType exactly; attrMask 3 matches only attribute 3, so it is not a bit test.
        /// </summary>
        public bool IsMatch(CharacterUnit target)
        {
            return (attrMask == 0 || target.attribute == attrMask) 
                && (typeMask == 0 || target.paramType == typeMask);
        }
	}

    public class FieldBuff : BaseBuff
    {
        /// <summary>
        /// In a level field the from values apply at level 0 and the to values at level 1. A field
        /// without levels uses only the from values.
        /// </summary>
        public class Info{
            public int fromFix;
            public int toFix;
            public int fromHeal;
            public int toHeal;
            public int fromChakra;
            public int toChakra;
            public float dmgBoost;
        }

        CharacterUnit _owner;
        CircleData _circle;

        string _passiveName = string.Empty;
        bool _friendSupport;
        bool _enemySupport;
        bool _levelField;

        // 距離情報
        float _levelInv = 1f;   // 1 / (width)

        Info info = new Info();

        /// <summary>
        /// Builds the field from the owner's fieldSkillId, looking up the skill and its circle in
        /// ExternalData. This form is not a trap and applies the skill's target filter.
        /// </summary>
        public FieldBuff(CharacterUnit owner)
        {
            var ed = SingleObject<ExternalData>.instance;
            this._owner = owner;
            var ps = ed.GetFieldSkills(owner.fieldSkillId);
            this._circle = ed.GetCircleData(ps.circleId);
            this._param = new Param(ps.script);
            // The name stays empty when the looked-up skill has id 0.
            if (ps.id != 0)
            {
                this._passiveName = ed.GetLanguageData(ps.nameLangId);
            }
            SetMask(ps);
            this.isTrap = false;
            Setup();
        }

        /// <summary>
        /// Trap form: the skill comes from the given id and the caller supplies the circle. SetMask
        /// is not called, so both filters stay 0 and IsMatch accepts any target.
        /// </summary>
        public FieldBuff(CharacterUnit owner, uint id, CircleData circleData)
        {
            var ed = SingleObject<ExternalData>.instance;
            this._owner = owner;
            var ps = ed.GetFieldSkills(id);
            this._circle = circleData;
            this._param = new Param(ps.script);
            if (ps.id != 0)
            {
                this._passiveName = ed.GetLanguageData(ps.nameLangId);
            }
            this.isTrap = true;
            Setup();
        }

        #region property
        public CharacterUnit owner
        {
            get { return this._owner; }
        }

        public CircleData circle
        {
            get { return this._circle; }
        }

        public string passiveName
        {
            get { return this._passiveName; }
        }
        
        public bool isTrap{ get; private set; }

        public bool friendSupport
        {
            get { return this._friendSupport; }
        }

        public bool enemySupport
        {
            get { return this._enemySupport; }
        }

        public bool levelField
        {
            get { return this._levelField; }
        }

        public float dmgBoost
        {
            get { return this.info.dmgBoost; }
        }
        #endregion

        /// <summary>
        /// Without levels, the from value applies everywhere. Otherwise the value is interpolated
        /// by level and rounded: fromFix 100 and toFix 300 at level 0.6 give 220.
        /// </summary>
        public int GetFixDamage(Vector2 point)
        {
            if (!_levelField)
            {
                return info.fromFix;
            }
            return Mathf.RoundToInt(Mathf.Lerp(info.fromFix, info.toFix, GetLevel(point)));
        }

        /// <summary>
        /// Adds to the caller's running totals instead of overwriting them, so several fields can
        /// be summed into the same heal and chakra.
        /// </summary>
        public void AddBuffPoint(Vector2 point, ref int heal, ref int chakra)
        {
            if (!_levelField)
            {
                heal += info.fromHeal;
                chakra += info.fromChakra;
            }
            else
            {
                var lv = GetLevel(point);
                heal += Mathf.RoundToInt(Mathf.Lerp(info.fromHeal, info.toHeal, lv));
                chakra += Mathf.RoundToInt(Mathf.Lerp(info.fromChakra, info.toChakra, lv));
            }
        }

        /// <summary>
        /// Flags are ORed across all entries. friendSupport is set if any entry is support and
        /// enemySupport if any is not, so both can be true; levelField is set if any entry is
        /// levelled. Each entry also writes its values into info. A circle width of 0 or less falls
        /// back to an inverse of 1, so distance is used unscaled.
        /// </summary>
        void Setup()
        {
            foreach (var i in _param)
            {
                _friendSupport |= i.support;
                _enemySupport |= !i.support;
                _levelField |= i.isLevel;
                i.FieldSetup(_owner, info);
            }

            // レベルフィールドの場合は計算を先に済ませておく
            if (_levelField)
            {
                // 逆数に
                _levelInv = _circle.width > 0 ? 1f / _circle.width : 1f;
            }
        }

        /// <summary>
        /// レベルを渡す(0~1.0、0.2刻み)
        /// </summary>
        public float GetLevel(Vector2 mapPoint)
        {
            var l = GetLevelInt(mapPoint);
            return l * 0.2f;
        }

        /// <summary>
        /// 0~5
        /// </summary>
        public int GetLevelInt(Vector2 mapPoint)
        {
            // Distance from the owner is divided by the circle width. Up to 0.5 gives level 5.
            // Beyond that, each further 0.1, rounded up, drops one level. Width 100 and distance
            // 62 give 0.62, then ceil(1.2) = 2, so level 3. A distance of 100 or more gives 0, and
            // non-level fields always return 0.
            if (!_levelField)
            {
                return 0;
            }
            var dis = (mapPoint - _owner.mapPosition).magnitude * _levelInv;

            // 中心から 0.5以内は無条件で最大レベル
            if (dis <= 0.5f)
            {
                return 5;
            }
            else
            {
                var lv = Mathf.CeilToInt((dis - 0.5f) * 2f * 5f);
                return Mathf.Clamp(5 - lv, 0, 5);
            }
        }

        /// <summary>
        /// Only the first levelled entry counts: it sets level and supplies the text. With no
        /// levelled entry, level is left untouched and an empty string is returned.
        /// </summary>
        public string GetLevelLabel(Vector2 mapPoint, ref float level)
        {
            foreach (var i in _param)
            {
                if (!i.isLevel) continue;

                level = GetLevel(mapPoint);
                return i.GetLevelText(level);
            }
            return string.Empty;
        }

        /// <summary>
        /// Every entry on the matching support side gets the level through SetLevel, but only
        /// Field-type entries write into result.
        /// </summary>
        public void AddBuff(CharacterUnit unit, PassiveStatus result, bool support)
        {
            // 自分自身には効果を及ぼさない
            if (this._owner == unit) return;

            // The level is measured at the receiving unit's map position.
            var level = GetLevel(unit.mapPosition);
            foreach (var i in _param)
            {
                if (i.support != support) continue;

                i.SetLevel(level);
                if (i.isPassiveType(PassiveType.Field))
                {
                    i.PassiveUpdate(PassiveType.Field, result);
                }
            }
        }

    }

    /// <summary>
    /// Built from a passive skill; text stays empty until Setup is called with the skill that
    /// supplies the name.
    /// </summary>
    public class BuddyBuff : BaseBuff
    {
        public class Info{
            public EntangledInt heal;
            public float dmgBoost = 0f;

            public string appendText = string.Empty;

            public float hpRate = 1;
            public float atkRate = 1;
        }

        public EntangledInt riseHP;
        Info info = new Info();
        string _text = string.Empty;

        public BuddyBuff(PassiveSkill ps)
        {
            var script = ps.script;
            _param = new Param(script);
            SetMask(ps);

            // Each entry fills info; appendText keeps the first non-empty text found.
            foreach (var i in _param)
            {
                i.BuddySetup(info);
                if (string.IsNullOrEmpty(info.appendText))
                {
                    info.appendText = i.GetText(i.buddyTextIdx);
                }
            }
        }

        #region property
        public float dmgBoost
        {
            get { return this.info.dmgBoost; }
        }

        public int heal {
            // A missing EntangledInt reads as 0.
            get { return this.info.heal != null ? this.info.heal.Value : 0; }
        }

        public float hpRate
        {
            get { return this.info.hpRate; }
        }

        public float atkRate
        {
            get { return this.info.atkRate; }
        }

        public string text
        {
            get { return _text; }
        }
        #endregion

        /// <summary>
        /// Joins the skill's name from the language data with the text found in the constructor.
        /// </summary>
        public void  Setup(PassiveSkill ps)
        {
            _text = SingleObject<ExternalData>.instance.GetLanguageData(ps.nameLangId) + info.appendText;
        }

        public void AddBuff(PassiveStatus result)
        {
            foreach (var i in _param)
            {
                if (i.isPassiveType(PassiveType.Buddy))
                {
                    i.PassiveUpdate(PassiveType.Buddy, result);
                }
            }
        }

    }

    /// <summary>
    /// Plain holders that pair a chance with an int value (ValuePer) or a float rate (RatePer), as
    /// stored in AbilityBuff's lists.
    /// </summary>
    public class Percent
    {
        // 確率
        public float percent;
        public Percent(float percent)
        {
            this.percent = percent;
        }
    }

    public class ValuePer : Percent
    {
        public int value;
        public ValuePer(float percent, int value) : base(percent)
        {
            this.value = value;
        }
        
    }

    public class RatePer : Percent
    {
        public float rate;
        public RatePer(float percent, float rate) : base(percent)
        {
            this.rate = rate;
        }
    }

    public class AbilityBuff : BaseBuff
    {
        /// <summary>
        /// These defaults are what an ability reports when no entry sets a value: blow and follow
        /// true, both changeTarget values -1, view speed rate 1, and everything else 0, false or
        /// empty.
        /// </summary>
        public class Info
        {
			public int heal;
            public int hpRise = 0;
            public int viewAtkRise = 0;
            public int chakraRise = 0;
            public int startUpChakra = 0;
            public int startUpChakra_solo = 0;
            public int startUpChakra_pvp = 0;
			public float atkDownUp = 0f;
			public float slipUp = 0f;
			public float healBindUp = 0f;
			public float bindUp = 0f;
			public float skillBindUp = 0f;
            public bool barrierPass = false;
            public bool barrierBreak = false;

            public int changeTargetSkill = -1;
            public int changeTargetSecret = -1;

            public float consumeSkill = 0f;
            public float consumeSecret = 0f;

            public int consumeSCount = 0;
            public int consumeSSCount = 0;

            public bool blow = true;
            public bool follow = true;
            public int ignoreGimmick = 0;

            public float viewSpdRate = 1f;
            public int viewSpdFix = 0;

            public List<ValuePer> damagedChakraHeal = new List<ValuePer>();
            public List<RatePer> atkUpHpLessThan = new List<RatePer>();
            public List<RatePer> spdUpHpLessThan = new List<RatePer>();

            public List<TurnValue> firstAtkUp = new List<TurnValue>();
            public List<GameUtility.Group<float, float>> buildUp = new List<GameUtility.Group<float, float>>();

            public List<GameUtility.Group<float, float>> defeatedBuildUp = new List<GameUtility.Group<float, float>>();
            public int defeatedDamage;
            public int defeatedHeal;
            public int defeatedFrontHeal;

            public int nextMapHeal;
            public int nextMapChakra;
            public bool nextMapDispel;
            public float[] attrAbs;
            public float[] attrCounter;
        }

        private Info info = new Info();

        /// <summary>
        /// The commands are joined with &amp; and parsed as a single script.
        /// </summary>
        public AbilityBuff(string[] commands)
            : this(string.Join("&", commands))
        {
        }
        public AbilityBuff(string command) 
        {
            // Both five-entry arrays exist before the entries fill info.
            info.attrAbs = new float[5];
            info.attrCounter = new float[5];

            this._param = new Param(command);
            foreach (var i in _param)
            {
                i.AbilitySetup(info);
            }
        }

        public int heal
        {
            get { return this.info.heal; }
        }

        public int hpRise
        {
            get { return this.info.hpRise; }
        }

        public int viewAtkRise
        {
            get { return info.viewAtkRise; }
        }

        public int chakraRise
        {
            get { return info.chakraRise; }
        }

        public int startUpChakra
        {
            get { return info.startUpChakra; } 
        }

        public int startUpChakra_solo
        {
            get { return info.startUpChakra_solo; }
        }

        public int startUpChakra_pvp
        {
            get { return info.startUpChakra_pvp; }
        }

        public float atkDownUp
        {
            get { return info.atkDownUp; }
        }

        public float slipUp
        {
            get { return info.slipUp; }
        }

        public float healBindUp
        {
            get { return info.healBindUp; }
        }

        public float bindUp
        {
            get { return info.bindUp; }
        }

        public float skillBindUp
        {
            get { return info.skillBindUp; }
        }

		public int nextMapHeal {
			get { return this.info.nextMapHeal; }
		}

        public int nextMapChakra {
            get { return this.info.nextMapChakra; } 
        }

        public bool nextMapDispel
        {
            get { return this.info.nextMapDispel; }
        }

        public float[] attrAbs
        {
            get { return this.info.attrAbs; }
        }

        public float[] attrCounter
        {
            get { return this.info.attrCounter;}
        }

        public bool barrierPass
        {
            get { return this.info.barrierPass; }
        }

        public bool barrierBreak
        {
            get { return this.info.barrierBreak; }
        }

        public int changeTargetSkill
        {
            get { return this.info.changeTargetSkill; }
        }

        public int changeTargetSecret
        {
            get { return this.info.changeTargetSecret; }
        }

        public float consumeSkill
        {
            get { return this.info.consumeSkill; }
        }

        public float consumeSecret
        {
            get { return this.info.consumeSecret; }
        }

        public int consumeSCount
        {
            get { return this.info.consumeSCount; }
        }

        public int consumeSSCount
        {
            get { return this.info.consumeSSCount; }
        }

        public bool blow
        {
            get { return this.info.blow; }
        }

        public bool follow
        {
            get { return this.info.follow; }
        }

        public int ignoreGimmick
        {
            get { return this.info.ignoreGimmick; }
        }

        public float viewSpdRate
        {
            get { return info.viewSpdRate; }
        }

        public int viewSpdFix
        {
            get { return info.viewSpdFix; }
        }

        /// <summary>
        /// The list getters return the Info lists themselves, so a caller's changes show up in
        /// later reads.
        /// </summary>
        public List<ValuePer> damagedChakraHeal
        {
            get { return info.damagedChakraHeal; }
        }

        public List<RatePer> atkUpHpLessThan
        {
            get { return info.atkUpHpLessThan; }
        }

        public List<RatePer> spdUpHpLessThan
        {
            get { return info.spdUpHpLessThan; }
        }

        public List<GameUtility.Group<float, float>> buildUp
        {
            get { return info.buildUp; }
        }

        public List<GameUtility.Group<float, float>> defeatedBuildUp
        {
            get { return info.defeatedBuildUp;}
        }

        public int defeatedDamage
        {
            get { return info.defeatedDamage; }
        }

        public int defeatedHeal
        {
            get { return info.defeatedHeal; }
        }

        public int defeatedFrontHeal
        {
            get { return info.defeatedFrontHeal; }
        }

        public List<TurnValue> firstAtkUp
        {
            get { return info.firstAtkUp; }
        }

        /// <summary>
        /// Only Ability-type entries write into result; the Info values above are fixed at
        /// construction.
        /// </summary>
        public void AddBuff(PassiveStatus result)
        {
            foreach (var i in _param)
            {
                if (i.isPassiveType(PassiveType.Ability))
                {
                    i.PassiveUpdate(PassiveType.Ability, result);
                }
            }
        }
    }

    /// <summary>
    /// Link skill that is active only while at least one other unit matches its ConnectSkill rule.
    /// </summary>
    public class ConnectBuff : BaseBuff
    {
        CharacterUnit _owner;
        ConnectSkill _data;

        /// <summary>
        /// IsActive as it was just before the last SetUnit; IsWakeUp compares against it.
        /// </summary>
        bool lastActive = false;

        public class Buff
        {
            public int value;
            public int turn;
        }

        public class Info
        {
            public int heal;

            public bool barrierPass;
            public bool barrierBreak;

            public int healBoost = 0;

            public float dmgBoost = 0f;
            public float probBoost = 0f;

            public int barrier = 0;
            public int protect = 0;

            public bool blow = true;
            public bool follow = true;
        }

        /// <summary>
        /// validInfo is filled from the script. invalidInfo is never written, so while inactive
        /// heal, the boosts, barrier and protect read 0, the barrier flags read false, and blow and
        /// follow read true.
        /// </summary>
        Info validInfo = new Info();
        Info invalidInfo = new Info();

        string label = string.Empty;

        public ConnectBuff(CharacterUnit owner, ConnectSkill data)
        {
            this._owner = owner;
            this._data = data;

            // 無効なスキル
            if (data == null || data.id == 0) return;

            // A null or id-0 skill returns before this line, leaving _param unset and label empty.
            // Such a buff never becomes active, because SetUnit also returns early, so TurnUpdate
            // and AddBuff never walk the unset param.
            _param = new Param(data.script);

            // label is cleared so the first entry sets it to the skill's language text plus that
            // entry's text; with no entries, label ends up null.
            label = null;
            foreach (var i in _param)
            {
                i.ConnectSetup(validInfo);
                if (string.IsNullOrEmpty(label))
                {
                    label = SingleObject<ExternalData>.instance.GetLanguageData(data.battleEffectLangId)
                        + i.GetText(i.buddyTextIdx);
                }
            }

        }

        BetterList<CharacterUnit> unitList = new BetterList<CharacterUnit>();
        BetterList<Unit> unitDataList = new BetterList<Unit>();

        /// <summary>
        /// Fallback passed to ConnectSkillMatch when ToArray yields null.
        /// </summary>
        static readonly Unit[] unitEmpty = new Unit[0];

        Info info
        {
            get
            {
                return IsActive ? validInfo : invalidInfo;
            }
        }

        #region property
        public CharacterUnit owner
        {
            get { return this._owner; }
        }

        public ConnectSkill data
        {
            get { return this._data; }
        }

        public string getLabel
        {
            get { return this.label; }
        }

        public int heal
        {
            get { return info.heal; }
        }

        public bool barrierPass
        {
            get { return info.barrierPass; }
        }

        public bool barrierBreak
        {
            get { return info.barrierBreak; }
        }

        public int healBoost
        {
            get { return info.healBoost; }
        }

        public float dmgBoost
        {
            get { return info.dmgBoost; }
        }

        public float probBoost
        {
            get { return info.probBoost; }
        }

        public bool blow
        {
            get { return this.info.blow; }
        }

        public bool follow
        {
            get { return this.info.follow; }
        }

        public int barrier
        {
            get { return info.barrier; }
        }

        public int protect
        {
            get { return info.protect; }
        }

        public bool IsActive
        {
            get
            {
                return unitList.size != 0;
            }
        }

        /// <summary>
        /// True only after a SetUnit call that finds partners when the previous state had none,
        /// until the next SetUnit or ResetUnit.
        /// </summary>
        public bool IsWakeUp
        {
            get
            {
                return !lastActive && IsActive;
            }
        }
        #endregion

        public void SetUnit(IEnumerable<CharacterUnit> units)
        {
            // 無効なスキル
            if (data == null || data.id == 0) return;

            var ed = SingleObject<ExternalData>.instance;
            // Saved before the lists are cleared, so IsWakeUp can detect a fresh activation.
            lastActive = IsActive;

            unitList.Clear();
            unitDataList.Clear();

            // Null or destroyed units and the owner are skipped both here and in the matching
            // pass, so the owner never counts as its own partner.
            foreach (var i in units)
            {
                if (!i || i == owner) continue;
                unitDataList.Add(i.unitInfo);
            }

            // ConnectSkillMatch decides which unit data satisfy the skill; the second pass keeps
            // the CharacterUnits whose unitInfo is in that result.
            var res = ed.ConnectSkillMatch(this._data, unitDataList.ToArray() ?? unitEmpty);
            foreach (var i in units)
            {
                if (!i || i == owner) continue;

                if (res.Containts(i.unitInfo))
                {
                    unitList.Add(i);
                }
            }
        }

        /// <summary>
        /// Clears the partners and the previous state, so the next SetUnit that finds partners
        /// reports IsWakeUp.
        /// </summary>
        public void ResetUnit()
        {
            lastActive = false;
            unitList.Clear();
        }

        /// <summary>
        /// Does nothing while inactive; otherwise each Connect-type entry updates with the owner.
        /// </summary>
        public void TurnUpdate()
        {
            if (!IsActive) return;

            foreach (var i in _param)
            {
                if (i.isPassiveType(PassiveType.Connect))
                {
                    i.ConnectUpdate(this.owner);
                }
            }
        }

        public void AddBuff(PassiveStatus result)
        {
            if (!IsActive) return;

            foreach (var i in _param)
            {
                if (i.isPassiveType(PassiveType.Connect))
                {
                    i.PassiveUpdate(PassiveType.Connect, result);
                }
            }
        }

        /// <summary>
        /// Enumerates the partner units found by the last SetUnit.
        /// </summary>
        public IEnumerator<CharacterUnit> GetEnumerator()
        {
            return unitList.GetEnumerator();
        }

    }

}
