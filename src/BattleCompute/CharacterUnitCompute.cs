/*
 * Computes one attacker's effect on a set of units and gimmicks. The skill script is given through
 * SetSkill or SetScriptDetail, and ScriptCheck scans it once to set flags. DamageComputes,
 * ChainDamage/FollowDamage or CounterCompute then fill each target's computeResult with damage,
 * heals and buffs, and ComputeCommit pushes those results back and ends the round. SetOwner must
 * come before any compute: the entry points return early on a null owner, and the formulas read
 * ownerPassive. Per-target state such as targetBuff, targetPassive, targetBoost, buffTarget and
 * cacheTurn lives in fields that are overwritten for each target, so the buff helpers only see the
 * target currently being computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BattleScript;					//スクリプト情報
using BattleCompute;				//戦闘演算構造
using AIPattern;					//AIパターン
using AIReactiveType = AIPattern.AIReactiveType.Flag;//AIリアクション
using Params = AIPattern.Params;	//AIパターン
using IGimmickModuleAccessor = GameBattle.GameUtility.IModuleAccessor;//モジュールアクセサー

namespace BattleCompute {

	//キャラクター計算クラス
	public class CharacterUnitCompute {
		//ゲームマネージャー
		private static GameManager gGm;

		//計算対象者達
		private IEnumerable<ICalculateObject> targets;	//対象者
		/// <summary>
		/// Null unless the current script has a damage line; DamageComputes, ComputeCommit and the
		/// modules getter skip gimmicks while it is null.
		/// </summary>
		private IEnumerable<ICalculateObject> gimmicks;	//ギミック

		//計算種別
		private enum ComputeType {
			Normal,	//通常計算
			Chain,	//連鎖計算
			Counter	//反撃計算
		}
		/// <summary>
		/// DamageComputes sets Normal, ChainDamage and FollowDamage set Chain, and CounterCompute
		/// sets Counter. Knockback only runs for Normal, and the scapegoat check is skipped for
		/// Counter.
		/// </summary>
		private ComputeType type;						//計算種別
		private CharacterBase.UseAttackType atkType;	//攻撃タイプ
		private ICalculateObject owner;					//計算主体者
		private ICalculateObject buffTarget;			//バフ対象
		private Skill skill;							//実行スキル
		private Param detail;							//スクリプト
		/// <summary>
		/// Copied from skill.turn in SetSkill. It is the default duration for buffs whose script
		/// gives no turn count, and the base of the random turn given to gimmicks.
		/// </summary>
		private int ownerTurn;							//計算主体ターン
		private bool chain;								//連鎖判定
		private bool share;								//共有判定
		private bool pSensor;							//守護感知判定
		private bool isDamage;							//通常被ダメ判定
		/// <summary>
		/// Holds the largest getExCounter over all script lines and is recomputed by every
		/// ScriptCheck.
		/// </summary>
		private int exCounter;							//反撃かついなし判定(0:反撃技ではないまたは実行対象ではない,1:実行対象である,-1:無視対象)
		/// <summary>
		/// Written only by CheckBuff when a shared Bind lands, and consumed by ShareBindSet, which
		/// applies it to the owner and then clears it.
		/// </summary>
		private int shareBind;							//共有束縛ターン数 NOTE:共有判定がtrue以外はエラー的な値が入る
		/// <summary>
		/// Scratch turn count written by SetDefaultBuff and the debuff helpers. DamageCompute
		/// resets it to ownerTurn for each target and copies the final value into transTurn when
		/// the target is the owner.
		/// </summary>
		private int cacheTurn;							//計算キャッシュ用ターン
		/// <summary>
		/// Written on this instance by another instance's CounterCheck through
		/// tu.attackInfo.compute, then read by CounterCompute as the damage rate.
		/// </summary>
		private float counterRate;						//反撃率
		private string exLabel = string.Empty;			//反撃技名

		//計算主体者のステータス
		private PassiveStatus ownerPassive;				//パッシブ情報

		//被対象者のステータス
		private BuffStatus targetBuff;					//バフ状態
		private PassiveStatus targetPassive;			//パッシブ情報
		private bool targetIsDefender;					//味方判定
		private BossBoostData targetBoost;				//ボスブースト情報

		//効果値計算用情報
		private DamageInfo info = new DamageInfo();

		//有効対象者たちのモジュールアクセサー
		private IEnumerable<IGimmickModuleAccessor> modules {
			// Lazily yields the targets' modules, then the gimmicks' modules. targets must be
			// non-null at enumeration, so this only works between a compute call and
			// ComputeCommit, which nulls both.
			get {
				foreach(ICalculateObject c in targets) {
					yield return c.getModule;
				}
				if(gimmicks==null)
					yield break;
				foreach(ICalculateObject g in gimmicks) {
					yield return g.getModule;
				}
			}
		}

		public CharacterUnitCompute() {}

		//ゲームマネージャーの取得
		public static void DefaultSetting() {
			// Must run before any compute, because every random roll here reads gGm.
			gGm = GameManager.instance;
		}

		//計算主体者の有無を返す
		public ICalculateObject Owner { get { return owner; } }

		/// <summary>
		/// Set from skill.skillBoneId in SetSkill; stays -1 until a skill is set.
		/// </summary>
		private int _useGimmickId = -1;
		//使用ギミックの優先IDを返す 無ければ-1
		public int useGimmickId { get { return _useGimmickId; } }
		//使用ギミック情報リスト
		private List<Gimmick.Data> useGimmick = new List<Gimmick.Data>();
		//使用ギミック情報リストを返す
		public IEnumerable<Gimmick.Data> gimmickList {
			// Enumerates the live list rather than a snapshot; ScriptCheck clears and refills it
			// on every script change.
			get {
				foreach(Gimmick.Data g in useGimmick) {
					yield return g;
				}
			}
		}
		//使用ギミック情報リストが空か否か
		public bool isGimmickList { get { return useGimmick.Any(); } }

		//通常単体攻撃か
		public bool isDamageScript() { return isDamage && !isExCounter(); }

		//連鎖基点か
		public bool isChainBase() { return chain && !isExCounter(); }
	
		//反撃初発技か
		public bool isExCounter() { return 0<exCounter; }

		//反撃初発技か、チャクラを返す
		public int isExCounterChakra() { return exCounter; }

		//反撃技のラベル
		public string getExLabel() { return exLabel; }

		//計算主体者情報変更
		public void SetOwner(ICalculateObject owner) {
			// Caches the passive because the damage and buff formulas read ownerPassive rather
			// than owner.passive.
			this.owner = owner;
			ownerPassive = owner.passive;
		}
		
		//スキル変更
		public void SetSkill(Skill skill, CharacterBase.UseAttackType atkType) {
			this.skill = skill;
			this.atkType = atkType;
			// The script is parsed into detail before ScriptCheck runs.
			this.detail = new Param(skill.script);
			// Must be set before ScriptCheck, which draws each gimmick's turn from it.
			ownerTurn = skill.turn;
			_useGimmickId = skill.skillBoneId;
			ScriptCheck();
		}

		//スクリプト情報変更
		public void SetScriptDetail(string source) {
			// Replaces only the script; skill, atkType and ownerTurn keep their previous values.
			detail = new Param(source);
			ScriptCheck();
		}

		//スクリプト情報の確認
		private void ScriptCheck() {
			// The flags are cleared first so a new script does not inherit flags from the previous
			// one, because the loop below can only set them.
			chain = false;
			isDamage = false;
			share = false;
			pSensor = false;
			exCounter = 0;
			useGimmick.Clear();
			foreach(DetailScript ds in detail) {
				// A damage line aimed away from the owner (current false) marks the script as a
				// chain base.
				chain |= ds.isDamage && !ds.current;	//連鎖判定
				isDamage |= ds.isDamage;				//通常被ダメ判定
				share |= ds.isShare;					//共有判定
				pSensor |= ds.isProtectSensor;			//連鎖守護感知判定
				// Keeps the maximum across lines, so a single counter line is enough to make
				// isExCounter true.
				exCounter = Mathf.Max(exCounter, ds.getExCounter);//連鎖反撃スクリプトのいなし判定
				int idx = ds.getExCounterID;
				string label;
				// Negative ids are skipped. A label is kept only when the language table has the
				// key, and a later line with its own label overwrites an earlier one.
				if(0<=idx && SingleObject<ResourceManager>.instance.getLanguageString.TryGetValue(string.Format("skill_name_{0}", idx), out label)) {
					exLabel = label;
				}
				Gimmick.Data g = ds.gimmick;		//ギミック情報検査
				if(g!=null) {
					// Each gimmick gets a RandomInt built from ownerTurn before it is added to the
					// list.
					g.turn = new GameBattle.GameUtility.RandomInt(ownerTurn);
					useGimmick.Add(g);
				}
			}
		}

		//共有束縛ターン数リセット
		private void ShareBindReset() { shareBind = 0; }

		//共有束縛ターン数設定
		//設定後はリセットされる
		//そのため一度の連続攻撃では複数回設定されないようになっている
		private void ShareBindSet(ICalculateObject sharedIdTarget) {
			// Nothing happens unless a shared bind was recorded and AddBind on the owner's own
			// buff succeeds. If both hold, the owner is flagged bound and debuffed, and the owner
			// and sharedIdTarget each store the other's module uniqueId so the bind is linked. The
			// reset runs either way, so one multi-target attack applies at most one shared bind.
			if(shareBind!=0 && owner.buff.AddBind(shareBind)) {
				owner.computeResult.isBind = true;
				owner.computeResult.isDeBuff = true;
				if(sharedIdTarget!=null) {
					owner.buff.SetSharedId(sharedIdTarget.getModule.uniqueId);
					sharedIdTarget.buff.SetSharedId(owner.getModule.uniqueId);
				}
			}
			ShareBindReset();
		}

		//ユニット群へのダメージ計算
		//units	対象者
		//isCunterMode	反撃技模倣フラグ
		//検索範囲
		//検索位置
		//返し値：有効な値を返した数
		public int DamageComputes(IEnumerable<ICalculateObject> units, IEnumerable<ICalculateObject> gimmicks, bool isExCounterMode, CircleData range, Vector2 searchPos) {
			// With no owner nothing is computed and 0 is returned; targets keeps its previous
			// value.
			if(owner==null)
				return 0;

			type = ComputeType.Normal;
			ShareBindReset();
			targets = units;
			// Gimmicks are only hit by scripts with a damage line; otherwise the field is null and
			// ComputeCommit skips them.
			this.gimmicks = isDamage ? gimmicks : null;

			//自分への計算
			DamageCompute(owner, isExCounterMode, true, null, searchPos);
			
			//targets群への計算
			int validCount = 0;//有効な値を返した数
			// The owner has already been computed with current=true, so self-targeted lines run
			// before any target and the owner is not counted. This variable holds the first target
			// processed after a shared bind was recorded, and later targets never replace it.
			ICalculateObject sharedIdTarget = null;//IDを共有したい相手(continue無効措置)
			foreach(ICalculateObject t in targets) {
				DamageCompute(t, isExCounterMode, false, range, searchPos);
				DamageResult damage = t.computeResult.damage;
				// A target counts only when it has a damage result and isHit is true; absorbed
				// hits leave damage null and are not counted.
				validCount += (damage!=null && damage.isHit) ? 1 : 0;
				if(share && shareBind!=0 && sharedIdTarget==null) {
					sharedIdTarget = t;
				}

			//ギミックへの計算
			}
			// The field serves as the null check while the loop walks the parameter; whenever the
			// field is non-null both refer to the same sequence.
			if(this.gimmicks!=null) {
				foreach(ICalculateObject g in gimmicks) {
					DamageCompute(g, isExCounterMode, false, null, searchPos);
					DamageResult damage = g.computeResult.damage;
					validCount += (damage!=null && damage.isHit) ? 1 : 0;
				}
			}

			// Applied once after all targets so that a shared bind reaches the owner a single
			// time.
			ShareBindSet(sharedIdTarget);
			return validCount;
		}

		//連鎖ダメージ計算(単体チェーンおよびフォロー攻撃)
		//であるが、スクリプト連鎖は除く
		//連鎖ダメージ計算
		private DamageResult ChainCalculate(ICalculateObject target) {
			// Loads the target's buff, passive and boost into the per-target fields that the chain
			// passives and debuff helpers read.
			buffTarget = target;
			targetBuff = target.buff;
			targetPassive = target.passive;
			targetIsDefender = target.isDefender;
			targetBoost = target.bossBoost;

			ShareBindReset();

			DamageStatus status = new DamageStatus();
			// Chain hits start from the owner's chainRate instead of a script rate. chainBuffs
			// adjust it here, and DamageCalculate then also applies the atkBuffs passives.
			status.dmgRate = owner.chainRate;
			AddChainPassiveStatus(target, status);
			
			DamageResult damage = DamageCalculate(target, status);
			ShareBindSet(null);//NOTE:連鎖ダメージを台無しにするレベルの効果は発生しないからnull確定で問題ない
			return damage;
		}

		//連鎖攻撃か
		public bool ChainDamage(ICalculateObject target) {
			// Same-side targets are rejected. Each owner adds at most one chain result per target,
			// because the dictionary is keyed by owner.
			if(target.isDefender==owner.isDefender)
				return false;
			if(target.computeResult.chainDamage.ContainsKey(owner))
				return false;
			type = ComputeType.Chain;
			target.computeResult.chainDamage.Add(owner, ChainCalculate(target));
			return true;
		}

		//フォロー攻撃か
		public bool FollowDamage(ICalculateObject target) {
			if(target.isDefender==owner.isDefender)
				return false;
			// Mirrors ChainDamage but stores into followDamage, so a target can hold both a chain
			// hit and a follow hit from the same owner.
			if(target.computeResult.followDamage.ContainsKey(owner))
				return false;
			type = ComputeType.Chain;
			target.computeResult.followDamage.Add(owner, ChainCalculate(target));
			return true;
		}

		//反撃計算
		//確定で一発当てる
		public void CounterCompute(IEnumerable<ICalculateObject> units) {
			if(owner==null)
				return;

			// Counter hits skip all script effects: each target takes one DamageCalculate at
			// counterRate. Gimmicks are cleared so ComputeCommit ignores them.
			type = ComputeType.Counter;
			targets = units;
			gimmicks = null;
			ShareBindReset();

			// One status object is reused for every target, so dmgRate is reassigned on each pass
			// before the calculation.
			DamageStatus status = new DamageStatus();
			foreach(ICalculateObject t in targets) {
				t.computeResult.attacker = owner;
				status.dmgRate = counterRate;
				t.computeResult.damage = DamageCalculate(t, status);
			}
			ShareBindSet(null);
		}
		
		//計算したデータのコミット
		//返し値: 有効な対象を返す
		public CharacterUnit[] ComputeCommit() {
			// Commits the owner first, then the targets. Only targets whose commit returns true
			// and that are CharacterUnit instances are returned, and gimmicks are committed but
			// never returned.
			List<CharacterUnit> validTarget = new List<CharacterUnit>();
		
			//計算の逆受け渡し
			if(owner==null)
				return validTarget.ToArray();
			owner.ComputeCommit();
			foreach(ICalculateObject t in targets) {
				if(t.ComputeCommit() && t is CharacterUnit){
					validTarget.Add(t as CharacterUnit);
				}
			}
			if(gimmicks!=null) {
				foreach(ICalculateObject g in gimmicks) {
					g.ComputeCommit();
				}
			}
			// Clearing targets makes MaxDamage return 0 and ends the window in which modules can
			// be enumerated.
			targets = null;
			gimmicks = null;
			return validTarget.ToArray();
		}
		
		//ダメージのMax値を返す
		public int MaxDamage() {
			// Reads the maxDamage already stored on each target's result, so it only gives a
			// nonzero value between a compute call and ComputeCommit. Gimmicks are not included.
			if(targets==null)
				return 0;

			int result = 0;
			foreach(ICalculateObject t in targets) {
				result = Mathf.Max(result, t.computeResult.maxDamage);
			}
			return result;
		}

		#region 通常計算
		//ダメージ計算する
		private void DamageCompute(ICalculateObject target, bool isExCounterMode, bool current, CircleData range, Vector2 searchPos) {
			// The per-target fields are refreshed first because CheckBuff and the buff helpers
			// read targetBuff, targetPassive and targetBoost instead of taking the target as a
			// parameter.
			ComputeResult cResult = target.computeResult;
			cResult.attacker = owner;
			buffTarget = target;
			targetBuff = target.buff;
			targetPassive = target.passive;
			targetIsDefender = target.isDefender;
			targetBoost = target.bossBoost;
			// Reset here so that a script without buffs leaves the skill's own turn count for
			// transTurn.
			cacheTurn = ownerTurn;

			//次に情報を詰め直す為にパッシブ無しで初期化
			info.Init();
			
			//反撃初打スキル

			if(isExCounter() && !isExCounterMode){
				foreach(DetailScript ds in detail) {
					if(ds is Script_CounterSkill){
						targetBuff.SetCounter(owner.getCurrentExId);
					}
				}
				return;
			}
			
			//効果値計算
			foreach(DetailScript ds in detail) {
				// Lines marked current apply only on the owner pass and all other lines only on
				// target passes, so one script can affect both sides.
				if(ds.current != current)
					continue;
				if(ds.CalculateInfo(target, info))
					CheckBuff(info, ds, cResult);
			}

			// Only one damage kind is used, checked in this order: rate-based, fixed, percentage,
			// then set-life. For example, a script giving both dmgRate and dmgFix uses only the
			// rate.
			if(info.dmgRate.HasValue) {
				DamageStatus status = new DamageStatus();
				status.absRate = info.absRate;
				status.protectBreak = info.protectBreak;
				status.noAttribute = info.noAttribute;
				// The passive damage boost is added to the rate, not multiplied: a rate of 1.2
				// with a boost of 0.1 gives 1.3.
				float dmgup = owner.passive.GetDmgBoostValue(atkType);
				// Each dmgBox entry becomes a separate linked hit in cResult.dmgBox, computed
				// before the main hit. The main hit then uses dmgRate with linkDamage cleared.
				if(info.dmgBox!=null) {
					int count = info.dmgBox.Length;
					cResult.dmgBox = new DamageResult[count];
					for(int i=0;i<count;i++){
						status.linkDamage = true;
						status.dmgRate = info.dmgBox[i] + dmgup;
						cResult.dmgBox[i] = DamageCalculate(target, status);
					}
				}
				status.linkDamage = false;
				status.dmgRate = info.dmgRate.Value + dmgup;
				cResult.damage = DamageCalculate(target, status);
			}else if(info.dmgFix!=null) {
				cResult.damage = FixDamageCalculate(target, info.dmgFix.Value, info.fixUnder, info.protectBreak);
			}else if(info.dmgPercent!=null) {
				cResult.damage = PercentDamageCalculate(target, info.dmgPercent.Value, info.protectBreak);
			}else if(info.life!=null) {
				cResult.damage = SetLifeCalculate(target, info.life.Value, info.protectBreak);
			}
			
			//対象者ダメージ計算後
			
			//ノックバック情報設定
			if(type==ComputeType.Normal && range!=null && 0<range.blowProbability) {
				// RandomValue times 100 is compared against a percentage: with blowProbability 30,
				// a roll below 0.3 pushes. A push also needs either no damage result or a base
				// hit, and the target's ability must allow being blown.
				bool blow = gGm.RandomValue * 100f < range.blowProbability;
				blow &= target.computeResult.damage==null || target.computeResult.isBaseHit;
				if(blow && target.ability.blow) {
					cResult.isPush = true;
					target.push = range.PointToBlowVector(searchPos, target.mapPosition);
				}
			}
			//ダメージを与えたジコチュー変身対応
			if(target==owner)
				cResult.transTurn = cacheTurn;//ジコチュー変身対応ー
			//回復達

			if(info.heal!=null) {
				// The owner's heal boost is truncated to int before it is added. Results
				// accumulate with +=, so repeated passes on the same target stack.
				cResult.heal += HealCalculate(target, info.heal.Value+(int)owner.passive.GetHealBoostValue(atkType));
			}
			if(info.chakra!=null) {
				cResult.chakra += ChakraCulculate(target, info.chakra.Value);
			}
			
			//対象者の状態変更

			//リアクション設定
			ReactiveTypeCalculate(target, skill!=null);

			//カウンター設定
			CounterCheck(cResult.damage, target);
		}

		//攻撃技無効判定(falseで攻撃が通る)
		//味方なら判定無し
		private bool CheckInvalidate(ICalculateObject target) {
			// Same-side targets are never blocked. Normal attacks check attack invalidation,
			// skills and secret moves check skill invalidation, and any other attack type falls
			// back to the attack check.
			if(target.isDefender==owner.isDefender)
				return false;
			switch(atkType) {
			case CharacterBase.UseAttackType.Attack:
				//通常攻撃
				return target.buff.isInvalidateAtk();
			case CharacterBase.UseAttackType.Skill:		//スキル攻撃
			case CharacterBase.UseAttackType.Secret:	//必殺技
				return target.buff.isInvalidateSklScrt();
			}
			return target.buff.isInvalidateAtk();
		}
		
		//実ダメージ計算
		private DamageResult DamageCalculate(ICalculateObject target, DamageStatus status) {
			// Returns a result with calculate false when the target is invalidated, and null when
			// the target absorbs the owner's main attribute. Otherwise it returns a full result
			// after the post-checks.
			DamageResult result = new DamageResult();
			buffTarget = target;
			targetBuff = target.buff;
			targetPassive = target.passive;
			targetIsDefender = target.isDefender;
			targetBoost = target.bossBoost;

			//状態と技判定
			if(CheckInvalidate(target)) {
				result.calculate = false;
				return result;
			}

			int tAttri = target.attribute;
			
			//リンク攻撃判定
			result.isLink = status.linkDamage;

			//パッシブ計算
			AddPassiveStatus(target, status);
			
			//会心計算
			float criticalRate = status.criticalRate * ownerPassive.criticalRise;
			// Base critical chance is 1/32 scaled by the status and passive multipliers:
			// criticalRate 2 with criticalRise 1.5 gives 0.09375. Enemy attackers never crit.
			bool critical = gGm.RandomValue < 0.03125f*criticalRate;
			if(owner.isEnemy)
				critical = false; //敵の会心攻撃は存在しない
			float cValue = critical ? GameBattle.GameUtility.CriticalUp : 1.00f;

			//属性相性
			//null値がその属性の関係無し
			//ダメージ詰め替え用にどっちも持ってくる
			float? atkA1 = GameBattle.GameUtility.AttributeConflict(
				owner.attribute,
				tAttri,
				ownerPassive.attrBoost,
				status.noAttribute
			);
			// A null result means that attribute has no effect here. Both attributes are evaluated
			// so main and sub damage can be filled separately.
			float? atkA2 = GameBattle.GameUtility.AttributeConflict(
				owner.attribute2,
				tAttri,
				ownerPassive.attrBoost,
				status.noAttribute
			);
			
			//補正値計算
			float atkBuff = BuffStatus.gGetAtkUpRate(owner.buff.GetAtkUpIdx()) + owner.itemBuff.atkRate.getValue;
			// Buff and debuff rates are looked up by index, and item buffs are added to the up
			// rate. defRelief turns the target's relief into the fraction left over, so a relief
			// of 0.2 leaves 0.8.
			float atkDbuff = BuffStatus.gGetAtkDownRate(owner.buff.GetAtkDownIdx());
			float defRelief = 1.0f - BuffStatus.gGetReliefRate(targetBuff.GetReliefIdx());
			// Defence is truncated to int and subtracted flat after all multipliers below.
			int defenderDef = (int)(target.def*target.defRate);
			float riseRate = owner.riseRate;

			//ダメージ計算
			float dmgValue = (owner.power+ownerPassive.atkRise) * riseRate * owner.atkRate * status.dmgRate		//基礎攻撃値の範囲を計算
							* atkBuff * atkDbuff * cValue;											//会心もここ
			// dmgValue is power plus atkRise, multiplied by rise, attack rate, script rate, buffs
			// and critical. Start (S) values ignore resistance and attribute, while end (E) values
			// apply both.
			float attrRate, dmgResist;
			if(atkA1!=null) {
				attrRate = atkA1.Value;
				// The attribute is used as a 1-based index into attrRelief.
				dmgResist = targetPassive.attrRelief[(int)owner.attribute-1] * targetPassive.relief * defRelief;
				// Each value is at least 1. Example: dmgValue 100.2 and defence 30 give mainS =
				// 101 - 30 = 71; with resist 0.8 and an attribute rate of 1.5, mainE =
				// ceil(120.24) - 30 = 91.
				result.mainS = Mathf.Max(1, Mathf.CeilToInt(dmgValue)							- defenderDef);
				result.mainE = Mathf.Max(1, Mathf.CeilToInt(dmgValue*dmgResist*attrRate)	- defenderDef);
				// attr records the direction of the matchup: -1 when the rate is below 1, 1 when
				// above, and unchanged at exactly 1.
				if(attrRate < 1.0f)
					result.attr = -1;
				else if(1.0f < attrRate)
					result.attr = 1;
			}
			if(atkA2!=null) {
				dmgResist = targetPassive.attrRelief[(int)owner.attribute2-1] * targetPassive.relief * defRelief;
				// The second attribute deals 30% of the base: dmgValue 100 with defence 30 gives
				// subS = max(1, 30 - 30) = 1.
				result.subS = Mathf.Max(1, Mathf.CeilToInt(dmgValue*0.3f)						- defenderDef);
				result.subE = Mathf.Max(1, Mathf.CeilToInt(dmgValue*0.3f*dmgResist*atkA2.Value)	- defenderDef);
			}
			result.critical = critical;

			//反撃系ダメージ取得ステータス
			//反撃ダメージ
			float counter;
			if(atkA1!=null) {
				// A positive counter ratio turns part of mainE into counter damage for the owner,
				// accumulated per target, and the target then takes no main damage.
				counter = target.ability.attrCounter[(int)owner.attribute-1];
				if(counter>0.0f) {
					int mainDmg = Mathf.FloorToInt(result.mainE*counter);
					if(owner.computeResult.counterDmg.ContainsKey(target)) {
						owner.computeResult.counterDmg[target] += mainDmg;
					}else{
						owner.computeResult.counterDmg.Add(target, mainDmg);
					}
					result.mainS = 0;
					result.mainE = 0;
				}
			}
			if(atkA2!=null) {
				// The sub attribute also feeds counter damage, but it leaves subS and subE
				// unchanged.
				counter = target.ability.attrCounter[(int)owner.attribute2-1];
				if(counter>0.0f) {
					int dmg = Mathf.FloorToInt(result.subE.Value*counter);
					if(owner.computeResult.counterDmg.ContainsKey(target)) {
						owner.computeResult.counterDmg[target] += dmg;
					}else{
						owner.computeResult.counterDmg.Add(target, dmg);
					}
				}
			}
				
			//吸収ダメージ
			counter = target.ability.attrAbs[(int)owner.attribute-1];
			// Absorption checks only the main attribute. The end damage (main plus sub), scaled by
			// the ratio and rounded up, is recorded on the target under the owner, and null is
			// returned so no damage result is stored.
			if(counter>0.0f) {
				int dmg = result.mainE;
				if(result.subE!=null) {
					dmg += result.subE.Value;
				}
				target.computeResult.absDmg.Add(owner, Mathf.CeilToInt(dmg*counter));
				return null;
			}

			// The post-checks use the status's protectBreak and absRate, which AddPassiveStatus
			// may have changed.
			DamageResultAfterCheck(result, target, status.protectBreak, status.absRate);
			return result;
		}

		//固定値ダメージ計算
		private DamageResult FixDamageCalculate(ICalculateObject target, int fix, int under, bool protectBreak){
			DamageResult result = new DamageResult();
			// A fresh status means dmgRate starts at 1, so the fixed value is scaled only by the
			// owner's attack passives.
			DamageStatus status = new DamageStatus();

			//状態と技判定
			if(CheckInvalidate(target)) {
				result.calculate = false;
				return result;
			}

			//パッシブ計算
			AddPassiveStatus(target, status);
			
			//ダメージ計算
			int fixValue = Mathf.Max(0, Mathf.CeilToInt(fix * status.dmgRate));
			// A positive under keeps HP from falling below it, counting damage already taken: hp
			// 100, taken 60, fix 50 and under 10 give 100 - 60 - 10 = 30 damage.
			if(0<under) {
				int beDamaged = target.computeResult.totalDamage;
				int nowHp = target.hp;
				if(nowHp - beDamaged - fixValue < under) {
					fixValue = Mathf.Max(0, nowHp - beDamaged - under);
				}
			}
			result.mainS = result.mainE = fixValue;
			result.critical = false;

			//リンク攻撃判定
			result.isLink = status.linkDamage;
			
			DamageResultAfterCheck(result, target, protectBreak, status.absRate);
			return result;
		}
		//割合ダメージ計算
		private DamageResult PercentDamageCalculate(ICalculateObject target, float percent, bool protectBreak){
			DamageResult result = new DamageResult();
			DamageStatus status = new DamageStatus();
			
			//状態と技判定
			if(CheckInvalidate(target)) {
				result.calculate = false;
				return result;
			}

			//パッシブ計算
			AddPassiveStatus(target, status);
			
			//ダメージ計算
			int hp = target.hp;
			// The percentage is of current HP, and the target always keeps at least 1 HP: hp 50 at
			// percent 1.0 gives per 50, which is not below hp, so the damage is 49.
			int per = Mathf.RoundToInt(hp*percent);
			result.mainS = result.mainE = (hp>per)?per:hp-1;
			result.critical = false;

			//リンク攻撃判定
			result.isLink = status.linkDamage;

			DamageResultAfterCheck(result, target, protectBreak, status.absRate);
			return result;
		}

		//好きな値にダメージ計算
		private DamageResult SetLifeCalculate(ICalculateObject target, int life, bool protectBreak) {
			DamageResult result = new DamageResult();
			DamageStatus status = new DamageStatus();
			AddPassiveStatus(target, status);

			// Damage brings HP down to life and is never negative: hp 80 and life 1 give 79, while
			// a life above hp gives 0.
			result.mainS = result.mainE = Mathf.Max(0, target.hp-life);
			result.critical = false;
			result.isLink = status.linkDamage;

			DamageResultAfterCheck(result, target, protectBreak, status.absRate);
			return result;
		}

		/// <summary>
		/// 回復計算
		/// </summary>
		/// <param name="target">回復対象者</param>
		/// <param name="heal">回復力</param>
		/// <returns>回復値</returns>
		private int HealCalculate(ICalculateObject target, int heal) {
			// Returns the value as given; the caller has already added the passive heal boost.
			return heal;
		}

		/// <summary>
		/// チャクラの回復計算
		/// </summary>
		/// <param name="target">回復対象者</param>
		/// <param name="chakra">回復力</param>
		/// <returns>回復値</returns>
		private int ChakraCulculate(ICalculateObject target, int chakra) {
			return chakra;
		}

		/// <summary>
		/// ダメージ情報算出後処理
		/// </summary>
		private void DamageResultAfterCheck(DamageResult result, ICalculateObject target, bool protectBreak, float absRate) {
			// Self hits skip every post-check. The order of the steps below matters: chakra heal
			// on damage, then a scapegoat roll may cancel the hit, then protect and barrier reduce
			// mainE and subE before absorption reads them.
			if(owner==target)
				return;//自分なら受けない

			if(result==null)
				return;//ダメージありの前提で処理

			//与ダメージ回復
			DamagedChakraHeal(result, target);

			//計算後処理開始

			//身代わり狙い判定
			ScapeGoatCheck(result, target);
			//身守り計算
			CalculateProtect(result, protectBreak);
			//バリア計算
			BarrierProtect(result);
			//吸収設定
			Absorption(result, absRate);

			//リアクション設定、後処理の関係でここにある
			ReactiveTypeCalculate(target, skill!=null);
		}

		//防御状態判定
		private void CalculateProtect(DamageResult result, bool protectBreak) {
			if(!result.calculate)
				return;
			// Protect is consumed even when the owner or script senses protect. In that case the
			// damage still goes through; otherwise both end values drop to 0.
			if(targetBuff.isProtect() && !protectBreak) {
				targetBuff.ExecProtect();
				if(!ownerPassive.protectSensor && !pSensor){
					result.mainE = 0;
					if(result.subE!=null) {
						result.subE = 0;
					}
					result.isProtect = true;
				}
			}
		}
		
		//バリア計算
		private void BarrierProtect(DamageResult result) {
			if(!result.calculate)
				return;
			// barrierPass skips the barrier entirely. barrierBreak clears it before the check, so
			// the damage below is not reduced.
			if(owner.ability.barrierPass)//バリア無視
				return;
			if(owner.ability.barrierBreak){//バリア破壊
				targetBuff.BarrierReset();
			}
			if(targetBuff.isBarrier() && result.mainE!=0) {
				// The barrier takes mainE first, and the barrier is read again for subE. Example:
				// with barrier 50 and mainE 30, mainE becomes 0, and if GetBarrier then reports
				// 20, a subE of 40 becomes 20.
				int mb = targetBuff.GetBarrier();
				targetBuff.ExecBarrier(result.mainE);
				result.mainE = Mathf.Max(result.mainE-mb, 0);
				if(targetBuff.isBarrier() && result.subE!=null) {
					int sb = targetBuff.GetBarrier();
					targetBuff.ExecBarrier(result.subE.Value);
					result.subE = Mathf.Max(result.subE.Value - sb, 0);
				}
				result.isBarrier = true;
			}
		}

		//吸収設定
		private void Absorption(DamageResult result, float absRate) {
			// Heals the owner by a share of the end damage left after protect and barrier: 100
			// damage at 0.25 gives 25.
			if(absRate<=0f)
				return;
			int dmg = result.mainE;
			if(result.subE!=null) {
				dmg += result.subE.Value;
			}
			owner.computeResult.heal += Mathf.CeilToInt(dmg*absRate);
		}

		//リアクション設定
		private void ReactiveTypeCalculate(ICalculateObject target, bool isSkill) {
			if(owner==target)
				return;
			// Builds a bit mask from both attributes, which are 1-based so attribute 1 sets bit 0.
			// For skills the mask is shifted by Params.skillStartIndex, so skill and non-skill
			// reactions use separate bit ranges.
			target.AddReactiveType( (AIReactiveType)(((1<<owner.attribute-1)|(1<<owner.attribute2-1)) << (isSkill?Params.skillStartIndex:0)) );
		}
		
		//身代わり狙い計算
		private void ScapeGoatCheck(DamageResult damage, ICalculateObject target) {
			if(type==ComputeType.Counter)
				return;//反撃計算ではしない
			// The cancel chance is the target's scapeGoat minus the owner's sensor and the
			// script's ignore value: 0.5 - (0.1 + 0.2) leaves a 0.3 chance that the hit is
			// cancelled.
			if(damage!=null && gGm.RandomValue < target.passive.scapeGoat - (ownerPassive.scapeGoatSensor + info.scapeGoatIgnore)) {
				damage.calculate = false;
			}
		}
		
		//反撃設定
		private void CounterCheck(DamageResult damage, ICalculateObject target) {
			// Bound targets and gimmicks never counter. The chance and rate come from the owner's
			// passive, keyed by the target unit. On success the owner is listed on the target, and
			// the target's own compute gets the rate that its CounterCompute later uses.
			if(targetBuff.isBind())
				return;//束縛中なら発動しない
			if(!(target is CharacterUnit))
				return;//反撃発動対象者がギミックの場合はしない
			CharacterUnit tu = target as CharacterUnit;
			if(ownerPassive.attackCounter.ContainsKey(tu)) {
				PassiveStatus.CounterParam param = ownerPassive.attackCounter[tu];
				if(damage!=null && gGm.RandomValue < param.rnd - ownerPassive.attackCounterSensor) {
					target.computeResult.counterList.Add(owner);
					tu.attackInfo.compute.counterRate = param.rate;
				}
			}
		}
		#endregion
		
		#region 計算用バフ群
		//パッシブ処理

		//単体計算用
		private void AddPassiveStatus(ICalculateObject target, DamageStatus status) {
			ComputeResult cr = target.computeResult;
			// isDeBuffAtk is saved and restored around the passive loop, so passive debuff lines
			// do not mark this hit as a debuff attack. otherRate is folded into dmgRate once,
			// after all passives have run.
			bool b = cr.isDeBuffAtk;
			foreach(DetailScript ds in ownerPassive.atkBuffs) {
				ds.CalculateStatus(target, skill, status);
				CheckBuff(status, ds, cr);
			}
			status.dmgRate *= status.otherRate;
			cr.isDeBuffAtk = b;
		}
		//連鎖計算用
		private void AddChainPassiveStatus(ICalculateObject target,DamageStatus status) {
			ComputeResult cr = target.computeResult;
			bool b = cr.isDeBuffAtk;
			foreach(DetailScript ds in ownerPassive.chainBuffs) {
				ds.CalculateChainStatus(target, skill, status);
				CheckBuff(status, ds, cr);
			}

			// Chain passives can also heal the owner or restore its chakra; only positive amounts
			// are added.
			if( 0<status.heal ) {
				owner.computeResult.heal += status.heal;
			}
			if( 0<status.chakra ) {
				owner.computeResult.chakra += status.chakra;
			}

			cr.isDeBuffAtk = b;
		}

		//被ダメージ時チャクラ規定回復
		private void DamagedChakraHeal(DamageResult damage, ICalculateObject target) {
			List<ValuePer> ranges = target.ability.damagedChakraHeal;
			if(ranges!=null && damage!=null) {
				// Each entry rolls independently, so several entries can add chakra on one hit.
				for(int i=ranges.Count-1;0<=i;--i){
					ValuePer vp = ranges[i];
					if(gGm.RandomValue<vp.percent) {
						target.computeResult.damagedChakraHeal += vp.value;
					}
				}
			}
		}

		//バフ情報解釈
		private void CheckBuff(BuffParam buff, DetailScript ds, ComputeResult result) {
			// Does nothing without a buff type. The type and share flag are cleared after dispatch
			// so the same parameter object cannot fire the buff again on a later hit.
			if(buff.buffType==null)
				return;
			int sIdx = buff.buffSlot;
			switch(buff.buffType.Value) {
			case BuffType.AtkUp:				AddAtkUp			(ds, sIdx, result);					break;
			case BuffType.Protect:				AddProtect			(ds, sIdx, result);					break;
			case BuffType.Barrier:				AddBarrier			(ds, sIdx, result);					break;
			case BuffType.AtkDown:				AddAtkDown			(ds, sIdx, result);					break;
			case BuffType.Slip:					AddSlip				(ds, sIdx, result);					break;
			case BuffType.HealBind:				AddHealBind			(ds, sIdx, result);					break;
			case BuffType.SkillBind:			AddSkillBind		(ds, sIdx, result);					break;
			case BuffType.ChangeBind:			AddChangeBind		(ds, sIdx, result);					break;
			case BuffType.ChakraBind:			AddChakraBind		(ds, sIdx, result);					break;
			case BuffType.ScapeGoat:			AddScapeGoat		(ds, sIdx, result);					break;
			case BuffType.ResAtkDown:			AddResAtkDown		(ds, sIdx, result);					break;
			case BuffType.ResSlip:				AddResSlip			(ds, sIdx, result);					break;
			case BuffType.ResHealBind:			AddResHealBind		(ds, sIdx, result);					break;
			case BuffType.ResBind:				AddResBind			(ds, sIdx, result);					break;
			case BuffType.ResSkillBind:			AddResSkillBind		(ds, sIdx, result);					break;
			case BuffType.ResChangeBind:		AddResChangeBind	(ds, sIdx, result);					break;
			case BuffType.ResChakraBind:		AddResChakraBind	(ds, sIdx, result);					break;
			case BuffType.CircleChange:			SetCircleChange		(ds, sIdx, result);					break;
			case BuffType.Relief:				AddRelief			(ds, sIdx, result);					break;
			case BuffType.SpeedUp:				AddSpeedUp			(ds, sIdx, result);					break;
			case BuffType.SpeedDown:			AddSpeedDown		(ds, sIdx, result);					break;
			case BuffType.TurnHeal:				AddHeal				(ds, sIdx, result, buff);			break;
			case BuffType.InvalidateAtk:		AddInvalidateAtk	(ds, sIdx, result);					break;
			case BuffType.InvalidateSklScrt:	AddInvalidateSklScrt(ds, sIdx, result);					break;
			case BuffType.Bind:
				if(buff.isShare) {
					// Only a shared bind stores its turn count in shareBind. A failed roll returns
					// 0, which ShareBindSet treats as nothing to apply.
					shareBind = AddBind(ds, sIdx, result);
				}else{
					AddBind			(ds, sIdx, result);
				}
				break;
			}
			buff.buffType=null;//グミバッドのような多段ヒットでの多重発動防止に初期化する
			buff.isShare=false;
		}

		//バフ共通構造
		private void SetDefaultBuff(DetailScript ds, int sIdx, ComputeResult result) {
			result.isBuff = true;
			// The turn count comes from script slot sIdx+1 when present, else from ownerTurn, plus
			// the passive turn boost: with the slot absent, ownerTurn 3 and boost 1 give 4.
			cacheTurn = !ds.Check(sIdx+1) ? ownerTurn : ds.NoCheckFix(sIdx+1);
			cacheTurn += ownerPassive.GetTurnBoostValue(atkType);
		}

		//バフ効果群
		private void AddAtkUp(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			// The results use |= so a later failed add on the same target cannot clear an earlier
			// success.
			result.isAtkUp |= targetBuff.AddAtkUp(ds.Fix(sIdx), cacheTurn);
		}
		private void AddProtect(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isProtect |= targetBuff.AddProtect(ds.Fix(sIdx), cacheTurn);
		}
		private void AddBarrier(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			//シールドバリア仕様に変更
			result.isBarrier |= targetBuff.AddBarrier(ds.Fix(sIdx), cacheTurn);
		}
		private void AddScapeGoat(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isScapeGoat |= targetBuff.AddScapeGoat(ds.Fix(sIdx), cacheTurn);
		}
		private void SetCircleChange(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isCircle |= targetBuff.SetCircleChange(ds.Fix(sIdx), cacheTurn);
		}
		private void AddRelief(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isAddRelief |= targetBuff.AddRelief(ds.Fix(sIdx), cacheTurn);
		}
		private void AddSpeedUp(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isSpeedUp |= targetBuff.AddSpeedUp(ds.Fix(sIdx), cacheTurn);
		}
		private void AddInvalidateAtk(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isInvalidateAtk |= targetBuff.AddInvalidateAtk(cacheTurn);
		}
		private void AddInvalidateSklScrt(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isInvalidateSklScrt |= targetBuff.AddInvalidateSklScrt(cacheTurn);
		}
		private void AddResAtkDown(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isResAtkDown |= targetBuff.AddResAtkDown(ds.Fix(sIdx), cacheTurn);
		}
		private void AddResSlip(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isResSlip |= targetBuff.AddResSlip(ds.Fix(sIdx), cacheTurn);
		}
		private void AddResHealBind(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isResHealBind |= targetBuff.AddResHealBind(ds.Fix(sIdx), cacheTurn);
		}
		private void AddResBind(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isResBind |= targetBuff.AddResBind(ds.Fix(sIdx), cacheTurn);
		}
		private void AddResSkillBind(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isResSkillBind |= targetBuff.AddResSkillBind(ds.Fix(sIdx), cacheTurn);
		}
		private void AddResChangeBind(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isResChangeBind |= targetBuff.AddResChangeBind(ds.Fix(sIdx), cacheTurn);
		}
		private void AddResChakraBind(DetailScript ds, int sIdx, ComputeResult result) {
			SetDefaultBuff(ds, sIdx, result);
			result.isResChakraBind |= targetBuff.AddResChakraBind(ds.Fix(sIdx), cacheTurn);
		}
		private void AddHeal(DetailScript ds, int sIdx, ComputeResult result, BuffParam buff) {
			SetDefaultBuff(ds, sIdx, result);
			result.isTurnHeal |= targetBuff.AddTurnHeal(ds.Fix(sIdx), cacheTurn);
		}

		//ランダム判定のところ
		private bool randCheck(float baseRate, float regist, ComputeResult result, BossBoost.ImmuneType immuneType) {
			// Targets on the other side whose boss boost is immune to this type are marked immune
			// and skipped. Otherwise one roll is compared against two bars, and a roll under prob
			// but not under prob minus resistance counts as resisted. Example: prob 0.6 and
			// resistance 0.2 mean a roll of 0.5 is resisted and a roll of 0.3 succeeds.
			if(targetIsDefender != owner.isDefender && targetBoost.IsImmuneDebuff(immuneType)) {
				result.isImmune = true;
				return false;
			}
			
			float rand = gGm.RandomValue;
			float prob = baseRate + owner.passive.GetProbBoostValue(atkType);
			bool probBin = rand < prob;
			bool probMatch = rand < prob-regist;

			//耐性付与を解決するための所要措置
			result.isImmune |= probBin && !probMatch; 

			if(!probMatch)
				return false;

			//防御状態ならここからの処理はされない
			if(targetBuff.isProtect() && !ownerPassive.protectSensor){
				if(!result.buffProtect.Contains(buffTarget))
					result.buffProtect.Add(buffTarget);
				return false;
			}

			return true;
		} 

		/// <summary>
		/// Each debuff helper sets isDeBuffAtk first, even when nothing lands. In this group the
		/// rate is at slot sIdx, the value at sIdx+1 and an optional turn count at sIdx+2; without
		/// sIdx+1 nothing is applied.
		/// </summary>
		private int AddAtkDown(DetailScript ds, int sIdx, ComputeResult result) {
			result.isDeBuffAtk = true;
			if(!ds.Check(sIdx+1))
				return 0;

			if(!randCheck(ds.NoCheckRate(sIdx)+owner.ability.atkDownUp, targetPassive.resAtkDown, result, BossBoost.ImmuneType.DownAtk))
				return 0;
			result.isDeBuff = true;

			cacheTurn = !ds.Check(sIdx+2) ? ownerTurn : ds.NoCheckFix(sIdx+2);
			cacheTurn += ownerPassive.GetTurnBoostValue(atkType);
			result.isAtkDown |= targetBuff.AddAtkDown(ds.Fix(sIdx+1), cacheTurn);
			return cacheTurn;
		}
		private int AddSlip(DetailScript ds, int sIdx, ComputeResult result) {
			result.isDeBuffAtk = true;
			if(!ds.Check(sIdx+1))
				return 0;

			if(!randCheck(ds.NoCheckRate(sIdx)+owner.ability.slipUp, targetPassive.resSlip, result, BossBoost.ImmuneType.SlipDamage))
				return 0;
			result.isDeBuff = true;

			cacheTurn = !ds.Check(sIdx+2) ? ownerTurn : ds.NoCheckFix(sIdx+2);
			cacheTurn += ownerPassive.GetTurnBoostValue(atkType);
			result.isSlip |= targetBuff.AddSlip(ds.Fix(sIdx+1), cacheTurn);
			return cacheTurn;
		}
		private int AddSpeedDown(DetailScript ds, int sIdx, ComputeResult result) {
			result.isDeBuffAtk = true;
			if(!ds.Check(sIdx+1))
				return 0;

			if(!randCheck(ds.NoCheckRate(sIdx), 0.00f, result, BossBoost.ImmuneType.Decelerator))
				return 0;
			result.isDeBuff = true;

			cacheTurn = !ds.Check(sIdx+2) ? ownerTurn : ds.NoCheckFix(sIdx+2);
			cacheTurn += ownerPassive.GetTurnBoostValue(atkType);
			result.isSpeedDown |= targetBuff.AddSpeedDown(ds.Fix(sIdx+1), cacheTurn);
			return cacheTurn;
		}
		/// <summary>
		/// Bind-type debuffs have no value slot: the rate is at sIdx and the optional turn count at
		/// sIdx+1.
		/// </summary>
		private int AddHealBind(DetailScript ds, int sIdx, ComputeResult result) {
			result.isDeBuffAtk = true;
			if(!ds.Check(sIdx))
				return 0;

			if(!randCheck(ds.NoCheckRate(sIdx)+owner.ability.healBindUp, targetPassive.resHealBind, result, BossBoost.ImmuneType.NotHealHp))
				return 0;
			result.isDeBuff = true;

			cacheTurn = !ds.Check(sIdx+1) ? ownerTurn : ds.NoCheckFix(sIdx+1);
			cacheTurn += ownerPassive.GetTurnBoostValue(atkType);
			result.isHealBind |= targetBuff.AddHealBind(cacheTurn);
			return cacheTurn;
		}
		private int AddBind(DetailScript ds, int sIdx, ComputeResult result) {
			result.isDeBuffAtk = true;
			if(!ds.Check(sIdx))
				return 0;

			if(!randCheck(ds.NoCheckRate(sIdx)+owner.ability.bindUp, targetPassive.resBind, result, BossBoost.ImmuneType.NotAction))
				return 0;
			
			result.isDeBuff = true;
			// A target that is already bound is flagged as debuffed but not bound again. Returning
			// 0 means no shared bind follows.
			if(targetBuff.isBind())
				return 0;

			cacheTurn = !ds.Check(sIdx+1) ? ownerTurn : ds.NoCheckFix(sIdx+1);
			cacheTurn += ownerPassive.GetTurnBoostValue(atkType);
			result.isBind |= targetBuff.AddBind(cacheTurn);
			return cacheTurn;
		}
		private int AddSkillBind(DetailScript ds, int sIdx, ComputeResult result) {

			result.isDeBuffAtk = true;
			if(!ds.Check(sIdx))
				return 0;

			if(!randCheck(ds.NoCheckRate(sIdx)+owner.ability.skillBindUp, targetPassive.resSkillBind, result, BossBoost.ImmuneType.NotSkill))
				return 0;
			
			result.isDeBuff = true;

			cacheTurn = !ds.Check(sIdx+1) ? ownerTurn : ds.NoCheckFix(sIdx+1);
			cacheTurn += ownerPassive.GetTurnBoostValue(atkType);
			result.isSkillbind |= targetBuff.AddSkillBind(cacheTurn);
			return cacheTurn;
		}
		private int AddChangeBind(DetailScript ds, int sIdx, ComputeResult result) {
			result.isDeBuffAtk = true;
			if(!ds.Check(sIdx))
				return 0;

			if(!randCheck(ds.NoCheckRate(sIdx), targetPassive.resChangeBind, result, BossBoost.ImmuneType.NotChange))
				return 0;

			result.isDeBuff = true;

			cacheTurn = !ds.Check(sIdx+1) ? ownerTurn : ds.NoCheckFix(sIdx+1);
			cacheTurn += ownerPassive.GetTurnBoostValue(atkType);
			result.isChangeBind |= targetBuff.AddChangeBind(cacheTurn);
			return cacheTurn;
		}
		private int AddChakraBind(DetailScript ds, int sIdx, ComputeResult result) {
			result.isDeBuffAtk = true;
			if(!ds.Check(sIdx))
				return 0;

			if(!randCheck(ds.NoCheckRate(sIdx), targetPassive.resChakraBind, result, BossBoost.ImmuneType.NotHealChakra))
				return 0;

			result.isDeBuff = true;

			cacheTurn = !ds.Check(sIdx+1) ? ownerTurn : ds.NoCheckFix(sIdx+1);
			cacheTurn += ownerPassive.GetTurnBoostValue(atkType);
			result.isChakraBind |= targetBuff.AddChakraBind(cacheTurn);

			return cacheTurn;
		}
		#endregion

		#region 計算用バフクラス群
		//バフ効果情報

		/// <summary>
		/// バフ効果情報共通用
		/// </summary>
		public abstract class BuffParam {
			/// <summary>
			/// Filled by the scripts' CalculateInfo or CalculateStatus, then consumed and cleared
			/// by CheckBuff.
			/// </summary>
			public bool isShare;				//束縛発生共有判定スクリプト付け替え用
			public BuffType? buffType;			//状態異常種別
			public int buffSlot;				//スロット番号
		}
		/// <summary>
		/// スクリプトから得た値を単純処理する
		/// バフ効果情報クラス
		/// </summary>
		public class DamageInfo : BuffParam {
			//ダメージ情報
			public float? dmgRate;		//連鎖ダメージ用の計算式
			/// <summary>
			/// Extra linked hit rates; DamageCompute computes one DamageResult for each entry.
			/// </summary>
			public float[] dmgBox;
			public int? dmgFix;
			/// <summary>
			/// HP floor used by fixed damage; a value of 0 or less turns it off.
			/// </summary>
			public int fixUnder;
			public float? dmgPercent;
			public int? life;

			public bool protectBreak;		//防御無視
			public float absRate;				//吸収区別
			public int? heal;
			public int? chakra;

			public bool noAttribute;			//相克無効
			public float scapeGoatIgnore;		//守護感知該当者用

			/// <summary>
			/// 初期化(ついでにパッシブ無し前提)
			/// </summary>
			public void Init() {
				// Resets the damage, heal and modifier fields, but not the BuffParam fields, which
				// CheckBuff clears itself.
				dmgRate = null;
				dmgBox = null;
				dmgFix = null;
				fixUnder = 0;
				dmgPercent = null;
				life = null;

				protectBreak = false;
				absRate = 0f;
				heal = null;
				chakra = null;

				noAttribute = false;
				scapeGoatIgnore = 0f;
			}
		}

		/// <summary>
		/// バフ期間演算用
		/// バフ効果情報クラス
		/// </summary>
		public class DamageStatus : BuffParam {
			/// <summary>
			/// The rates start at 1, so a status that no passive changes leaves the damage
			/// untouched.
			/// </summary>
			public float dmgRate = 1.00f;	//ダメージ計算用際計算式
			public float otherRate = 1.00f;	//ダメージ計算用その他率
			public float criticalRate = 1.00f;//会心計算用
			public float absRate;			//吸収区別
			public bool protectBreak;		//防御無視
			public bool noAttribute;		//相克無効
			public bool linkDamage;			//リンクダメージ判定
			public int heal;				//回復
			public int chakra;				//チャクラ
		}
		#endregion
	}
}
