namespace Net{
using System;
	/// <summary>
	/// ミッション用編成データクラス.
	/// </summary>
	[System.Serializable]
	public class CharaTeamMissionData 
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
		/// メンバー4・キャラNo.
		/// </summary>
		public ulong member4_chara_no;
		
		/// <summary>
		/// メンバー5・キャラNo.
		/// </summary>
		public ulong member5_chara_no;
		
		/// <summary>
		/// メインチームフラグ.
		/// </summary>
		public byte main_team_flag;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public CharaTeamMissionData()
		{
			// This holds five member slots, numbered 1 to 5, plus a main-team flag.
			Initialize();
		}

		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			// All five slots and the flag are reset to 0.
			team_no				= 0;
			member1_chara_no 	= 0;
			member2_chara_no 	= 0;
			member3_chara_no 	= 0;
			member4_chara_no 	= 0;
			member5_chara_no 	= 0;
			main_team_flag 		= 0;
		}
	};
}
