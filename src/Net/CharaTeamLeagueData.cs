namespace Net{
using System;
	/// <summary>
	/// リーグ戦用編成データクラス.
	/// </summary>
	[System.Serializable]
	public class CharaTeamLeagueData 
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
		/// メンバー6・キャラNo.
		/// </summary>
		public ulong member6_chara_no;
		
		/// <summary>
		/// メインチームフラグ.
		/// </summary>
		public byte main_team_flag;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public CharaTeamLeagueData()
		{
			// This holds six member slots. The mission team has five and the PvP team has three.
			Initialize();
		}

		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			// Every slot and the main-team flag are set to 0 on reset.
			team_no				= 0;
			member1_chara_no 	= 0;
			member2_chara_no 	= 0;
			member3_chara_no 	= 0;
			member4_chara_no 	= 0;
			member5_chara_no 	= 0;
			member6_chara_no 	= 0;
			main_team_flag 		= 0;
		}
	};
}
