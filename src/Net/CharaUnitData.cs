/*
 * Abstract base holding the stats shared by character-like records (id, level, skill level,
 * ability count, luck, four plus values and a limit-break count), with one constructor per source
 * record type. Only the parameterless constructor runs Initialize, which sets base defaults and
 * then calls InitializeInternal so each subclass resets its own fields. The copying constructors
 * skip both, so subclass fields keep their type defaults unless the subclass constructor sets
 * them.
 */
namespace Net{
using System;
	/// <summary>
	///　キャラユニットデータ.
	/// </summary>
	[System.Serializable]
	public abstract class CharaUnitData 
	{
		/// <summary>
		/// キャラマスタID.
		/// </summary>
		public uint chara_id;
		
		/// <summary>
		/// キャラレベル.
		/// </summary>
		public uint chara_level;
		
		/// <summary>
		/// スキルレベル.
		/// </summary>
		public uint skill_level;
		
		/// <summary>
		/// アビ所持上限数.
		/// </summary>
		public uint ability_count;
		
		/// <summary>
		/// 運.
		/// </summary>
		public uint luck;
		
		/// <summary>
		/// 加算Power.
		/// </summary>
		public uint plus_s;				
		
		/// <summary>
		/// 加算Rec.
		/// </summary>
		public uint plus_a;				
		
		/// <summary>
		/// 加算Tec.
		/// </summary>
		public uint plus_d;				

		/// <summary>
		/// 加算SP.
		/// </summary>
		public uint plus_sp;				

		/// <summary>
		/// 限界突破カウント.
		/// </summary>
		public ushort exlimit_count;
		
		/// <summary>
		/// Runs from Initialize while the base constructor is still executing, so an override runs
		/// before the subclass constructor body; it should reset only the subclass's own fields and
		/// must not rely on that body having run.
		/// </summary>
		protected abstract void InitializeInternal();
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public CharaUnitData()
		{
			Initialize();
		}

		public CharaUnitData(CharaUnitData _charaData)
		{
			chara_id				= _charaData.chara_id;
			chara_level				= _charaData.chara_level;
			skill_level				= _charaData.skill_level;
			ability_count			= _charaData.ability_count;
			luck					= _charaData.luck;
			plus_s					= _charaData.plus_s;
			plus_a					= _charaData.plus_a;
			plus_d					= _charaData.plus_d;
			plus_sp					= _charaData.plus_sp;
			exlimit_count 			= _charaData.exlimit_count;
		}

		public CharaUnitData(BoxData _boxData)
		{
			chara_id				= _boxData.chara_id;
			chara_level				= _boxData.chara_level;
			skill_level				= _boxData.skill_level;
			ability_count			= _boxData.ability_count;
			luck					= _boxData.luck;
			plus_s					= _boxData.plus_s;
			plus_a					= _boxData.plus_a;
			plus_d					= _boxData.plus_d;
			plus_sp					= _boxData.plus_sp;
			exlimit_count			= _boxData.exlimit_count;
		}
		
		public CharaUnitData(RewardCommon.Unit _unitData)
		{
			// Reward units supply no skill level or limit-break count, so these are fixed at 1 and
			// 0; the other stats are cast to uint.
			chara_id = _unitData.unitId;
			chara_level = _unitData.unitLv;
			skill_level = 1;
			ability_count = (uint)_unitData.ability;
			luck = (uint)_unitData.luck;
			plus_s = (uint)_unitData.plus_s;
			plus_a = (uint)_unitData.plus_a;
			plus_d = (uint)_unitData.plus_d;
			plus_sp = (uint)_unitData.plus_sp;
			exlimit_count = 0;
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_unit">Unit.</param>
		public CharaUnitData(Unit _unit)
		{
			// Only the id comes from the Unit; all other stats are base values, with luck 0 here
			// while Initialize uses 1.
			chara_id = _unit.id;
			chara_level = 1;
			skill_level = 1;
			ability_count = 0;
			luck = 0;
			plus_s = 0;
			plus_a = 0;
			plus_d = 0;
			plus_sp = 0;
			exlimit_count = 0;
		}

		/// <summary>
		/// Gives the same base values as the Unit constructor; plus_sp is not assigned and so keeps
		/// its default of 0.
		/// </summary>
		public CharaUnitData(uint _chara_id)
		{
			chara_id = _chara_id;
			chara_level = 1;
			skill_level = 1;
			ability_count = 0;
			luck = 0;
			plus_s = 0;
			plus_a = 0;
			plus_d = 0;

			exlimit_count = 0;
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_friendData">Friend data.</param>
		public CharaUnitData(FriendData _friendData)
		{
			chara_id				= _friendData.chara_id;
			chara_level				= _friendData.chara_level;
			skill_level				= _friendData.skill_level;
			ability_count			= _friendData.ability_count;
			luck					= _friendData.luck;
			plus_s					= _friendData.plus_s;
			plus_a					= _friendData.plus_a;
			plus_d					= _friendData.plus_d;
			plus_sp					= _friendData.plus_sp;
			exlimit_count 			= _friendData.exlimit_count;
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_packageData">Package data.</param>
		public CharaUnitData(ItemPackageData _packageData)
		{
			// Only index 0 of each package array is read, so this builds the first listed
			// character. plus_sp is optional and stays 0 when its array is empty, while every
			// other array, exlimit_count included, must have at least one element.
			chara_id					= _packageData.chara_id[0];
			chara_level					= _packageData.chara_level[0];
			skill_level					= _packageData.skill_level[0];
			ability_count				= _packageData.ability_count[0];
			luck						= _packageData.luck[0];
			plus_s						= _packageData.plus_s[0];
			plus_a						= _packageData.plus_a[0];
			plus_d						= _packageData.plus_d[0];
			if( _packageData.plus_sp.Length > 0 )
			{
				plus_sp						= _packageData.plus_sp[0];
			}

			exlimit_count 				= _packageData.exlimit_count[0];
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_opponentData">Opponent data.</param>
		public CharaUnitData(PvPOopponentData _opponentData)
		{
			chara_id					= _opponentData.chara_id;
			chara_level					= _opponentData.chara_level;
			skill_level					= _opponentData.skill_level;
			ability_count				= _opponentData.ability_count;
			luck						= _opponentData.luck;
			plus_s						= _opponentData.plus_s;
			plus_a						= _opponentData.plus_a;
			plus_d						= _opponentData.plus_d;
			plus_sp						= _opponentData.plus_sp;
			exlimit_count 				= _opponentData.exlimit_count;
		}

		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		private void Initialize()
		{
			// Base defaults: level, skill level and luck start at 1 and every other stat at 0.
			// InitializeInternal runs last, so subclass fields are reset after these.
			chara_id					= 0;
			chara_level					= 1;
			skill_level					= 1;
			ability_count				= 0;
			luck						= 1;
			plus_s						= 0;
			plus_a						= 0;
			plus_d						= 0;
			plus_sp						= 0;
			exlimit_count				= 0;
			InitializeInternal();
		}
	};
}
