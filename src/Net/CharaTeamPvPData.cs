namespace Net{
using System;
	/// <summary>
	/// PvP用編成データクラス.
	/// </summary>
	[System.Serializable]
	public class CharaTeamPvPData 
	{
		/// <summary>
		/// 編成番号.
		/// </summary>
		public uint team_no;
		
		/// <summary>
		/// メンバー1・キャラNo.
		/// </summary>
		public ulong member1_chara_no;
		
		/// <summary>
		/// メンバー2・キャラNo.
		/// </summary>
		public ulong member2_chara_no;
		
		/// <summary>
		/// メンバー3・キャラNo.
		/// </summary>
		public ulong member3_chara_no;
		
		/// <summary>
		/// メインチームフラグ.
		/// </summary>
		public byte main_team_flag;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public CharaTeamPvPData()
		{
			// This holds three member slots, numbered 1 to 3, plus a main-team flag.
			Initialize();
		}

		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			// All three slots and the flag are reset to 0.
			team_no				= 0;
			member1_chara_no 	= 0;
			member2_chara_no 	= 0;
			member3_chara_no 	= 0;
			main_team_flag 		= 0;
		}
	};
}
