namespace Net{
using System;

	/// <summary>
	///　キャラクターデータManaControllerクラス.
	/// </summary>
	[System.Serializable]
	public class CharaData : CharaUnitData
	{
		/// <summary>
		/// キャラNo.
		/// </summary>
		public ulong chara_no;
		
		/// <summary>
		/// キャラ経験値.
		/// </summary>
		public uint chara_exp;

		/// <summary>
		/// 成長回数.
		/// </summary>
		public uint growth_count;

		/// <summary>
		/// お気に入りフラグ.
		/// </summary>
		public byte favorite_flag;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public CharaData() : base() {}

		/// <summary>
		/// Constructors that chain to a base constructor other than base() skip Initialize.
		/// chara_no, chara_exp, growth_count and favorite_flag stay 0 unless the body sets them.
		/// </summary>
		public CharaData(BoxData _boxData) : base(_boxData){}

		public CharaData(RewardCommon.Unit _unitData) : base(_unitData){}

		/// <summary>
		/// Built from a Unit, luck is 0, not the 1 that Initialize uses.
		/// </summary>
		public CharaData(Unit _unit) : base(_unit) {}

		/// <summary>
		/// Built from a bare id, the stats are level 1, skill level 1 and luck 0.
		/// </summary>
		public CharaData(uint _chara_id):base(_chara_id){}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_friendData">Friend data.</param>
		public CharaData(FriendData _friendData) : base(_friendData)
		{
			// chara_no and chara_exp are set to 0, since a friend's character does not belong to
			// this player.
			chara_no				= 0;
			chara_exp 				= 0;
			growth_count			= _friendData.growth_count;
			favorite_flag			= _friendData.favorite_flag;
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_packageData">Package data.</param>
		public CharaData(ItemPackageData _packageData) : base( _packageData ){}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_opponentData">Opponent data.</param>
		public CharaData(PvPOopponentData _opponentData) : base(_opponentData)
		{
			chara_no		= 0;
			chara_exp 		= 0;
			growth_count	= _opponentData.growth_count;
			favorite_flag	= 0;
		}
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_opponentData">キャラクターデータ</param>
		public CharaData(PvPOopponentCharaData _opponentData) : base(_opponentData){}

		public CharaData(PvPMemberCharaData _pvpMemberCharaData) : base(_pvpMemberCharaData){}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_charaData">Chara data.</param>
		public CharaData(CharaData _charaData) : base(_charaData)
		{
			// This is a copy of the base stats plus the four fields of this class. All the fields
			// are value types, so the copy does not share anything with the source.
			chara_no				= _charaData.chara_no;
			chara_exp 				= _charaData.chara_exp;
			growth_count			= _charaData.growth_count;
			favorite_flag			= _charaData.favorite_flag;
		}

		/// <summary>
		/// The base constructor calls this before the CharaData constructor body, so a constructor
		/// body can still overwrite these values.
		/// </summary>
		protected override void InitializeInternal()
		{
			chara_no = 0;
			chara_exp 				= 0;
			growth_count			= 0;
			favorite_flag			= 0;
		}
		
		public CharaData Clone
		{
			get 
			{
				// This is a shallow copy, the same as the copy constructor because every field is
				// a value type.
				return this.MemberwiseClone() as CharaData;
			}
		}
	};
}
