/*
 * Describes scripts that place a gimmick on the field instead of acting directly. The abstract
 * base fixes the shared answers (isGimmick true, no damage, no chain, passiveMask None) and offers
 * CreateGimmick, which turns the script's values into a Gimmick.Data. Each subclass picks a
 * Gimmick.Type, the values it passes in, and a regex and dump text for its description. Value
 * slots are laid out in order: the effect value first when a subclass has one, then the map
 * gimmick id, then the turn count. So the slot read by isTurnIndex, gimmickId and CreateGimmick
 * shifts by one between the one-value and zero-value subclasses.
 */
using System;

namespace BattleScript
{
	// ギミック設置
	public abstract class ScriptType_Gimmick : DetailScript
	{
		// コンストラクタ
		protected ScriptType_Gimmick() { }

		// 要求Passive
		public override PassiveType passiveMask
		{
			get { return PassiveType.None; }
		}

		// 攻撃コマンド
		public override ComHitType hitType
		{
			get { return ComHitType.Gimmick; }
		}

		// ダメージか？
		public override bool isDamage
		{
			get { return false; }
		}

		// 早発動可能か？
		public override bool isChain
		{
			get { return false; }
		}

		// 対象共通化
		public override bool isShare
		{
			get { return false; }
		}

		// 刺客回避
		public override bool isProtectSensor
		{
			get { return false; }
		}

		// 付与する特殊行動値の量
		public override int getExCounter
		{
			get { return 0; }
		}

		// 付与する特殊行動値の種類
		public override int getExCounterID
		{
			get { return -1; }
		}

		// ギミック設置
		public override bool isGimmick
		{
			get { return true; }
		}

		// 交代時 0:削除、1:引き継ぎ、2: 解除
		public override int buddyTextIdx
		{
			get { return -1; }
		}

		// ターン数を引き継ぐか？
		public override int isTurnIndex
		{
			// The turn count sits in slot 2 because one-value subclasses use slot 0 for the effect
			// and slot 1 for the gimmick id. CreateGimmick reads life from that same slot
			// (args.Length + 1 = 2). Subclasses with no effect value override this to 1.
			get { return 2; }
		}

		// 必要な設定値
		public override int requiredValueCnt
		{
			get { return 0; }
		}

		// PvPのタイマー設定か？
		public override bool isPvPTimer
		{
			get { return false; }
		}

		// Passive更新
		public override void PassiveUpdate( PassiveType type, PassiveStatus passive )
		{
			// ここには来ないはず
		}

		// 戦場反映
		public override void FieldSetup( CharacterUnit owner, FieldBuff.Info field )
		{
			// ここには来ないはず
		}

		// 交代反映
		public override void BuddySetup( BuddyBuff.Info buddy )
		{
			// ここには来ないはず
		}

		// 特性反映
		public override void AbilitySetup( AbilityBuff.Info ability )
		{
			// ここには来ないはず
		}

		// コネクト効果適用
		public override void ConnectSetup( ConnectBuff.Info connect )
		{
			// ここには来ないはず
		}

		// コネクト効果更新
		public override void ConnectUpdate( CharacterUnit owner )
		{
			// ここには来ないはず
		}

		// ダメージ情報を計算（subjectがCharacterUnit or Skill）
		public override bool CalculateInfo( BattleCompute.ICalculateObject target, BattleCompute.CharacterUnitCompute.DamageInfo info )
		{
			// Returns true even though nothing is written into info. The gimmick itself comes from
			// the gimmick property, not from here.
			return true; // 解除系にfalseを返す
		}

		// ダメージ情報を計算（subjectがCharacterUnit or Skill）
		public override void CalculateStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			// ここには来ないはず
		}

		// ダメージ情報を計算（通常 -> 早発）
		public override void CalculateChainStatus( BattleCompute.ICalculateObject target, Skill skill, BattleCompute.CharacterUnitCompute.DamageStatus status )
		{
			// ここには来ないはず
		}

		// ギミック生成
		protected Gimmick.Data CreateGimmick( Gimmick.Type type, params int[] args )
		{
			// Shorthand for a non-trap gimmick; among the subclasses here, only
			// Script_GimmickBurst calls the overload that sets isTrap.
			return CreateGimmick( type, false, args );
		}

		// ギミック生成
		protected Gimmick.Data CreateGimmick( Gimmick.Type type, bool isTrap, params int[] args )
		{
			var data = new Gimmick.Data();
			// Every gimmick built by this helper targets Gimmick.Target.All and is not a floor
			// gimmick; callers cannot change either through it.
			data.target = Gimmick.Target.All;
			data.type = type;
			data.isTrap = isTrap;
			data.floor = false;

			// The extra slots are read relative to how many effect values were passed. With one
			// arg (Fix(0)), the map gimmick id comes from slot 1 and life from slot 2; with none,
			// they come from slots 0 and 1. This keeps each subclass's gimmickId and isTurnIndex
			// pointing at the same slots this method reads.
			var len = args.Length;
			var mapGimmickId = FixOrDefault( len    , 0  );
			var life         = FixOrDefault( len + 1, -1 );
			data.mapGimmickId = mapGimmickId;
			// Zero is treated like an absent value: a life of 3 stays 3, while 0 or a missing slot
			// (default -1) both end as -1.
			data.life         = life != 0 ? life : -1;
			// Up to four effect values are copied in order; positions not supplied become 0 and
			// any beyond the fourth are ignored. For example, args = {50} gives param1 = 50 and
			// param2 to param4 = 0.
			data.param1 = len <= 0 ? 0 : args[0];
			data.param2 = len <= 1 ? 0 : args[1];
			data.param3 = len <= 2 ? 0 : args[2];
			data.param4 = len <= 3 ? 0 : args[3];
			return data;
		}

	}

	// 毒生成
	public class Script_GimmickPoison : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickPoison; }
		}
		public override string RegexFormat( PassiveType type )
		{
			// {0} is the effect value and {2} the turn count, the same slot index that isTurnIndex
			// reports.
			return @"^(?=.*{2}ターンの間)(?=.*{0}ダメージ)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return false; }
		}

		public override Gimmick.Data gimmick
		{
			get { return CreateGimmick( Gimmick.Type.Poison, Fix( 0 ) ); }
		}

		public override int gimmickId
		{
			// Reads slot 1, the slot CreateGimmick uses for mapGimmickId when one value is passed,
			// with -1 as the fallback argument.
			get { return FixOrDefault( 1, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、{0}ダメージ[ nはturnカラムのみ参照 ]";
		}

		public override int requiredValueCnt
		{
			// Only the effect amount in slot 0 is required; the id and turn slots after it are
			// read through FixOrDefault.
			get { return 1; }
		}
	}

	// チャクラダメージ生成
	public class Script_GimmickChakraDmg : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickChakraDmg; }
		}
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*{2}ターンの間)(?=.*チャクラを{0}減らす)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return false; }
		}

		public override Gimmick.Data gimmick
		{
			get { return CreateGimmick( Gimmick.Type.ChakraDmg, Fix( 0 ) ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 1, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、チャクラを{0}値減らす[ nはturnカラムのみ参照 ]";
		}

		public override int requiredValueCnt
		{
			get { return 1; }
		}
	}

	// ダメージ生成
	public class Script_GimmickDamage : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickDamage; }
		}
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*{2}ターンの間)(?=.*{0}ダメージ)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return false; }
		}

		public override Gimmick.Data gimmick
		{
			get { return CreateGimmick( Gimmick.Type.Damage, Fix( 0 ) ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 1, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、{0}ダメージ[ nはturnカラムのみ参照 ]";
		}

		public override int requiredValueCnt
		{
			get { return 1; }
		}
	}

	// 爆弾生成
	public class Script_GimmickBurst : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickBurst; }
		}
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*{2}ターンの間)(?=.*{0}ダメージ)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return false; }
		}

		public override Gimmick.Data gimmick
		{
			// Same Gimmick.Type as Script_GimmickDamage; isTrap true is the only difference in the
			// data it builds.
			get { return CreateGimmick( Gimmick.Type.Damage, true, Fix( 0 ) ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 1, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間又は誘発時、{0}ダメージ[ nはturnカラムのみ参照 ]";
		}

		public override int requiredValueCnt
		{
			get { return 1; }
		}
	}

	// 回復設置作成
	public class Script_GimmickHeal : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickHeal; }
		}
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*{2}ターンの間)(?=.*{0}回復)(?=.*発生させる)";
		}

		public override bool support
		{
			// The Heal, AttrBoost, Barrier, ScapeGoat, ChakraHeal and Invalid scripts report
			// support true; the damage and bind ones report false.
			get { return true; }
		}

		public override Gimmick.Data gimmick
		{
			get { return CreateGimmick( Gimmick.Type.Heal, Fix( 0 ) ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 1, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、{0}値の回復[ nはturnカラムのみ参照 ]";
		}

		public override int requiredValueCnt
		{
			get { return 1; }
		}
	}

	// 属性一致ブースト設置
	public class Script_GimmickAttrBoost : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickAttrBoost; }
		}
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*{2}ターンの間)(?=.*{0}倍)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return true; }
		}

		public override Gimmick.Data gimmick
		{
			// Reads slot 0 through Par100 instead of Fix, so param1 holds that converted value.
			// Script_GimmickScapeGoat does the same.
			get { return CreateGimmick( Gimmick.Type.AttrBoost, Par100( 0 ) ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 1, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、属性一致の場合に{0}倍[ nはturnカラムのみ参照 ]";
		}

		public override int requiredValueCnt
		{
			get { return 1; }
		}
	}

	// バリア設置
	public class Script_GimmickBarrier : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickBarrier; }
		}
		public override string RegexFormat( PassiveType type )
		{
			// All four lookaheads must succeed, in any order, because each one is a separate
			// (?=.*...) anchored at the start.
			return @"^(?=.*{2}ターンの間)(?=.*{0}ダメージ)(?=.*バリア)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return true; }
		}

		public override Gimmick.Data gimmick
		{
			get { return CreateGimmick( Gimmick.Type.Barrier, Fix( 0 ) ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 1, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、{0}値バリアを付与[ nはturnカラムのみ参照 ]";
		}

		public override int requiredValueCnt
		{
			get { return 1; }
		}
	}

	// 確率回避ブースト設置
	public class Script_GimmickScapeGoat : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickScapeGoat; }
		}
		public override string RegexFormat( PassiveType type )
		{
			// The pattern carries only the turn placeholder {2}; the one required value is the
			// Par100 amount in slot 0.
			return @"^(?=.*{2}ターンの間)(?=.*絶対回避)(?=.*付与)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return true; }
		}

		public override Gimmick.Data gimmick
		{
			get { return CreateGimmick( Gimmick.Type.ScapeGoat, Par100( 0 ) ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 1, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、確率回避を{0}%付与[ nはturnカラムのみ参照 ]";
		}

		public override int requiredValueCnt
		{
			get { return 1; }
		}
	}

	// チャクラ回復ブースト設置
	public class Script_GimmickChakraHeal : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickChakraHeal; }
		}
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*{2}ターンの間)(?=.*チャクラゲージ)(?=.*{0}回復)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return true; }
		}

		public override Gimmick.Data gimmick
		{
			get { return CreateGimmick( Gimmick.Type.ChakraHeal, Fix( 0 ) ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 1, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、チャクラを{0}値回復[ nはturnカラムのみ参照 ]";
		}

		public override int requiredValueCnt
		{
			get { return 1; }
		}
	}

	// 交代拘束設置
	public class Script_GimmickChangeBind : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickChangeBind; }
		}
		/// <summary>
		/// No effect value is passed, so the turn count moves down to slot 1, and the regex uses
		/// {1} to match.
		/// </summary>
		public override int isTurnIndex { get { return 1; } }
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*{1}ターンの間)(?=.*交代不能)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return false; }
		}

		public override Gimmick.Data gimmick
		{
			// Called with no args: param1 to param4 are all 0, mapGimmickId is read from slot 0
			// and life from slot 1.
			get { return CreateGimmick( Gimmick.Type.ChangeBind ); }
		}

		public override int gimmickId
		{
			// Slot 0 here, because no effect value comes before the id.
			get { return FixOrDefault( 0, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、交代不能[ nはturnカラムのみ参照 ]";
		}
	}

	// 拘束設置
	public class Script_GimmickBind : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickBind; }
		}
		public override int isTurnIndex { get { return 1; } }
		public override string RegexFormat( PassiveType type )
		{
			// This pattern matches the 行動不能 wording that the description uses.
			return @"^(?=.*{1}ターンの間)(?=.*行動不能)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return false; }
		}

		public override Gimmick.Data gimmick
		{
			get { return CreateGimmick( Gimmick.Type.Bind ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 0, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、行動不能[ nはturnカラムのみ参照 ]";
		}
	}

	// ギミック効果無効設置
	public class Script_GimmickInvalid : ScriptType_Gimmick
	{
		public override ScriptType type
		{
			get { return ScriptType.GimmickInvalid; }
		}
		public override int isTurnIndex { get { return 1; } }
		public override string RegexFormat( PassiveType type )
		{
			return @"^(?=.*{1}ターンの間)(?=.*効果を無効)(?=.*発生させる)";
		}

		public override bool support
		{
			get { return true; }
		}

		public override Gimmick.Data gimmick
		{
			get { return CreateGimmick( Gimmick.Type.Invalid ); }
		}

		public override int gimmickId
		{
			get { return FixOrDefault( 0, -1 ); }
		}

		public override string DumpFormat()
		{
			return "nターンの間、ギミックの効果無効[ nはturnカラムのみ参照 ]";
		}
	}
}
