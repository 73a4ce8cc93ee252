using System.Collections;
using System.Collections.Generic;
namespace AIPattern
{
	public static class TransitType
	{
		/// <summary>
		/// 遷移の種類を表す列挙型
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Max is 6, the number of transition kinds.
			/// </summary>
			Percent	= 0,	//!< 確率
            Hp		= 1,	//!< HPの割合
            Turn	= 2,	//!< ターン数
            ALive	= 3,	//!< 生存確認
            Dead	= 4,	//!< 死亡確認
            Reactive= 5,	//!< リアクティブ
			Max				//!< 最大
		}
	}

	public static class StateType
	{
		/// <summary>
		/// -1 is used because valid state ids are not negative.
		/// </summary>
		public const int INVALID_STATEID = -1;

		/// <summary>
		///		ステートの種類を表す列挙型
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Max equals 3.
			/// </summary>
			None = 0,	//!< --
            Init,		//!< バトル開始時に呼ばれる初期化処理用ステート
			Switch,		//!< 遷移用ステート
            Max			//!< 最大
		}
	}
	
	public static class AIAction
	{ 
		/// <summary>
		/// 行動の種類を表す列挙型
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Values are written out explicitly, so reordering the members does not change their
			/// stored numbers. Max is 9.
			/// </summary>
			Attack	= 0,	//!< 通常攻撃
			Skill	= 1,	//!< スキル攻撃
			Escape	= 2,	//!< 逃げ
			Change	= 3,	//!< 入れ替え
			Resurrect	= 4,	//!< 蘇生
			Create	= 5,	//!< 生成
			Split	= 6,	//!< 分離
			Buff	= 7,	//!< 強化
			Stop	= 8,	//!< 停止
			Max				//!< 最大
		}
	}

	public static class AISelectEnum
	{
		/// <summary>
		///		選択処理に渡す引数の列挙型
		/// </summary>
		public enum Type
		{
			Percent =  0,	//!< 確率


		}
	}

	public static class AIEnum
	{
		/// <summary>
		///		遷移に使用する特別な値の定義
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Both special values are negative so they can never be mistaken for a real transition
			/// index of 0 or higher.
			/// </summary>
			Default = -1,	//!< 遷移先が指定されていなかったときのインデックス
			Keep	= -2,	//!< スキップ
								// 汎用性を持たせるための処置

		}
	}

	public static class AIRange
	{
		/// <summary>
		///		ランダムの発生指定の方法を表す
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Max is 4.
			/// </summary>
			Random = 0,	//!< ランダムに選ぶ
			Near = 1,	//!< 圧縮された形の中央に寄った値を返す
			Center = 2,	//!< 圧縮された形に加工しない
			Far = 3,	//!< 圧縮された形で両端に集まった値を返す
			Max
		}
	}

	/// <summary>
	/// The values an AI pattern reads from the character it controls, used when evaluating
	/// transitions by HP ratio, turn, death and reactive type.
	/// </summary>
	public interface IAIPatternChara
	{
		float _HpRatio { get; }
		int _Turn { get; }
		string _Name { get; }
		AIType.Type _DefaultAI { get; }
		bool _IsSkillSeal { get; }

		int AIID { get; }

		int _ReactiveType { get; }

		IEnumerable<CharacterUnit> _AllCurrentDeck { get; }
	}
}
