/*
 * Extends PlayerData with friend, room and league fields, and fills one flat record from several
 * sources: a PlayerData, an assistant character, a multiplayer join entry, a bare CharaData, a
 * room listing, or league ranking and record rows. Constructors and the SetParam methods copy one
 * lead character's stats into the inherited flat fields (chara_id, level, luck, plus values and so
 * on). Most of them also clear the friend counters. The SetParam methods return this, so they can
 * be chained on a new instance. The methods that take a CharaData array also fill charas with six
 * entries, and GetCharaData rebuilds a CharaData from the flat fields.
 */
using System;

namespace Net
{
	[Serializable]
	public class FriendData : PlayerData
	{
		/// <summary>
		/// IsFriend compares this with 1. Every constructor and SetParam method here leaves it at
		/// 0, so those objects read as not a friend until something else assigns it.
		/// </summary>
		public uint friend_status;
		public DateTime hidden_date;
		/// <summary>
		/// GetCharaData copies this into CharaData.favorite_flag. Only SetParam and the two league
		/// methods take it from the caller; both room methods leave it as it was.
		/// </summary>
		public byte favorite_flag;
		/// <summary>
		/// Constructors and SetParam methods that assign it use 0. The assistant-character
		/// constructor copies friend_point instead, and InitializeInternal sets 5.
		/// </summary>
		public ushort add_friend_point;

		/// <summary>
		/// The fields from comment to playerCount describe a room listing. Only the two
		/// SetParamForRoom overloads write them; no other method here touches them.
		/// </summary>
		public string comment;
		public string password;
		public int stageId;
		public int stageType;
		public uint missionId;
		public int maxPlayers;
		public int playerCount;

		/// <summary>
		/// True only when the object is built from an AssistantCharacter, or when the 13-argument
		/// constructor is passed true. Every other constructor, InitializeInternal and each
		/// SetParam method set it to false.
		/// </summary>
		public bool isManagementSupport;

		// charas＝u_chara_multiを一部のみ使用
		public CharaData[] charas;
		
		/// <summary>
		/// Adds nothing to the parameterless PlayerData constructor, so any starting values come
		/// from there.
		/// </summary>
		public FriendData() : base() {}

		/// <summary>
		/// Copies profile, lead-character stats and rtpvp fields one by one from an existing
		/// PlayerData, keeping its public_id and dates, then zeroes the friend counters. charas is
		/// not assigned here.
		/// </summary>
		public FriendData(PlayerData _playerData )
		{
			this.player_id = _playerData.player_id;
			this.player_name = _playerData.player_name;
			this.public_id = _playerData.public_id;
			this.player_rank = _playerData.player_rank;
			this.last_access_date = _playerData.last_access_date;
			this.last_login_date = _playerData.last_login_date;
			this.chara_id = _playerData.chara_id;
			this.chara_level = _playerData.chara_level;
			this.skill_level = _playerData.skill_level;
			this.ability_count = _playerData.ability_count;
			this.luck = _playerData.luck;
			this.plus_s = _playerData.plus_s;
			this.plus_a = _playerData.plus_a;
			this.plus_d = _playerData.plus_d;
			this.plus_sp = _playerData.plus_sp;
			this.growth_count = _playerData.growth_count;
			this.exlimit_count = _playerData.exlimit_count;
			this.in_date = _playerData.in_date;

			this.friend_status = 0;
			this.favorite_flag = 0;
			this.add_friend_point = 0;

			this.rtpvp_title_id		= _playerData.rtpvp_title_id;
			this.rtpvp_title_pt		= _playerData.rtpvp_title_pt;
			this.rtpvp_ranking		= _playerData.rtpvp_ranking;
			this.rtpvp_ranking_pt	= _playerData.rtpvp_ranking_pt;
			this.rtpvp_frame_id		= _playerData.rtpvp_frame_id;

			this.isManagementSupport = false;
		}

		/// <summary>
		/// Has no player or public id (both 0) and stamps all three dates with the local
		/// DateTime.Now. skill_level is fixed at 1 and plus_d and growth_count at 0; these are not
		/// read from the assistant.
		/// </summary>
		public FriendData(AssistantCharacter _assistantCharacter)
		{
			this.player_id = 0;
			this.player_name = _assistantCharacter.playerName;
			this.public_id = 0;
			this.player_rank = (uint)_assistantCharacter.rank;
			this.last_access_date = DateTime.Now;
			this.last_login_date = DateTime.Now;
			this.chara_id = (uint)_assistantCharacter.chara_id;
			this.chara_level = (uint)_assistantCharacter.chara_level;
			this.skill_level = 1;
			this.ability_count = _assistantCharacter.ability_count;
			this.luck = _assistantCharacter.luck;
			this.plus_s = _assistantCharacter.plus_s;
			this.plus_a = _assistantCharacter.plus_a;
			this.plus_d = 0;
			this.plus_sp = _assistantCharacter.plus_sp;
			this.growth_count = 0;
			this.exlimit_count = (ushort)_assistantCharacter.exlimit_count;
			this.in_date = DateTime.Now;

			this.friend_status = 0;
			this.favorite_flag = 0;
			this.add_friend_point = (ushort)_assistantCharacter.friend_point;

			this.rtpvp_title_id		= _assistantCharacter.title_id;
			this.rtpvp_title_pt		= 0;
			this.rtpvp_ranking		= 0;
			this.rtpvp_ranking_pt	= 0;
			this.rtpvp_frame_id		= 0;

			this.isManagementSupport = true;
		}

		/// <summary>
		/// Takes the lead stats from u_chara_multi[0], so that collection must hold at least one
		/// element or the indexing fails. public_id is 0 and the dates stay at new DateTime(),
		/// which is DateTime.MinValue.
		/// </summary>
		public FriendData(MultiJoinPlayerData _joinPlayerData )
		{
			this.player_id = _joinPlayerData.player_id;
			this.player_name = _joinPlayerData.player_name;
			this.public_id = 0;
			this.player_rank = (uint) _joinPlayerData.player_rank;
			this.last_access_date = new DateTime();
			this.last_login_date = new DateTime();
			this.chara_id = _joinPlayerData.u_chara_multi[0].chara_id;
			this.chara_level = _joinPlayerData.u_chara_multi[0].chara_level;
			this.skill_level = _joinPlayerData.u_chara_multi[0].skill_level;
			this.ability_count = _joinPlayerData.u_chara_multi[0].ability_count;
			this.luck = _joinPlayerData.u_chara_multi[0].luck;
			this.plus_s = _joinPlayerData.u_chara_multi[0].plus_s;
			this.plus_a = _joinPlayerData.u_chara_multi[0].plus_a;
			this.plus_d = _joinPlayerData.u_chara_multi[0].plus_d;
			this.plus_sp = _joinPlayerData.u_chara_multi[0].plus_sp;
			// The mask keeps the low 16 bits before narrowing. For example, 70000 & 0xFFFF = 4464,
			// because 70000 = 65536 + 4464.
			this.growth_count = (ushort)(_joinPlayerData.u_chara_multi[0].growth_count & 0xFFFF);
			this.exlimit_count = _joinPlayerData.u_chara_multi[0].exlimit_count;
			this.in_date = new DateTime();

			this.friend_status = 0;
			this.favorite_flag = 0;
			this.add_friend_point = 0;

			this.rtpvp_title_id		= _joinPlayerData.rtpvp_title_id;
			this.rtpvp_title_pt		= _joinPlayerData.rtpvp_title_pt;
			this.rtpvp_ranking		= _joinPlayerData.rtpvp_ranking;
			this.rtpvp_ranking_pt	= _joinPlayerData.rtpvp_ranking_pt;
			this.rtpvp_frame_id		= _joinPlayerData.rtpvp_frame_id;

			this.isManagementSupport = false;
		}

		/// <summary>
		/// Wraps a bare CharaData under the given name as a rank-1 player with player_id and
		/// public_id 0, MinValue dates and all rtpvp fields at 0.
		/// </summary>
		public FriendData(string _playerName, CharaData _charaData )
		{
			this.player_id = 0;
			this.player_name = _playerName;
			this.public_id = 0;
			this.player_rank = 1;
			this.last_access_date = new DateTime();
			this.last_login_date = new DateTime();
			this.chara_id = _charaData.chara_id;
			this.chara_level = _charaData.chara_level;
			this.skill_level = _charaData.skill_level;
			this.ability_count = _charaData.ability_count;
			this.luck = _charaData.luck;
			this.plus_s = _charaData.plus_s;
			this.plus_a = _charaData.plus_a;
			this.plus_d = _charaData.plus_d;
			this.plus_sp = _charaData.plus_sp;
			this.growth_count = (ushort)_charaData.growth_count;
			this.exlimit_count = _charaData.exlimit_count;
			this.in_date = new DateTime();

			this.friend_status = 0;
			this.favorite_flag = 0;
			this.add_friend_point = 0;

			this.rtpvp_title_id		= 0;
			this.rtpvp_title_pt		= 0;
			this.rtpvp_ranking		= 0;
			this.rtpvp_ranking_pt	= 0;
			this.rtpvp_frame_id		= 0;

			this.isManagementSupport = false;
		}

		/// <summary>
		/// Sets only the values it receives, plus player_id 0 and the support flag. Fields it does
		/// not list, such as public_id, skill_level, the dates and friend_status, keep what the
		/// implicit base() call and field defaults leave.
		/// </summary>
		public FriendData(	string _name,
													uint _charaId,
													string _playerName, 
													uint _titleId,
													uint _abilityCount,
													uint _charaLevel,
													ushort _exlimitCount,
													uint _luck,
													uint _plusA,
													uint _plusS,
													uint _plusSp,
													uint _rank ,
													bool _isManagementSupport)
		{
			this.player_name = _playerName;
			this.chara_id = _charaId;
			this.player_name = _playerName;
			this.rtpvp_title_id = _titleId;
			this.ability_count = _abilityCount;
			this.chara_level = _charaLevel;
			this.exlimit_count = _exlimitCount;
			this.luck = _luck;
			this.plus_a = _plusA;
			this.plus_s = _plusS;
			this.plus_sp = _plusSp;
			this.player_rank = _rank;
			this.player_id = 0;
			this.isManagementSupport = _isManagementSupport;
		}

		/// <summary>
		/// Runs the PlayerData reset, then sets ids to 0, the name to empty, rank to 1, dates to
		/// MinValue and growth_count to 0. It sets add_friend_point to 5 and gives charas an empty,
		/// non-null array. Lead stats such as chara_id or luck are not touched here.
		/// </summary>
		protected override void InitializeInternal()
		{
			// Must come first, so the assignments below win over anything the base reset writes to
			// the same fields.
			base.InitializeInternal();

			player_id = 0;
			player_name = string.Empty;
			public_id = 0;
			player_rank = 1;
			last_access_date = new DateTime();
			last_login_date = new DateTime();
			growth_count = 0;
			in_date = new DateTime();

			friend_status = 0;
			favorite_flag = 0;
			add_friend_point = 5;
			rtpvp_frame_id = 0;

			isManagementSupport = false;

			charas = new CharaData[0];
		}

		/// <summary>
		/// The flat lead stats come from _charas[0], so _charas must be non-null with a non-null
		/// first element or these reads throw. favorite_flag comes from the caller, and the dates
		/// reset to MinValue.
		/// </summary>
		public FriendData SetParam( ulong _player_id, uint _player_rank,
										 string _player_name, uint _rtpvp_frame_id,
										 CharaData[] _charas, byte _favorite_flag )
		{
			player_id = _player_id;
			player_name = _player_name;
			public_id = 0;
			player_rank = _player_rank;
			rtpvp_frame_id = _rtpvp_frame_id;
			last_access_date = new DateTime();
			last_login_date = new DateTime();
			chara_id = _charas[0].chara_id;
			chara_level = _charas[0].chara_level;
			skill_level = _charas[0].skill_level;
			ability_count = _charas[0].ability_count;
			luck = _charas[0].luck;
			plus_s = _charas[0].plus_s;
			plus_a = _charas[0].plus_a;
			plus_d = _charas[0].plus_d;
			plus_sp = _charas[0].plus_sp;
			growth_count = (ushort)_charas[0].growth_count;
			exlimit_count = _charas[0].exlimit_count;
			in_date = new DateTime();

			friend_status = 0;
			favorite_flag = _favorite_flag;
			add_friend_point = 0;

			isManagementSupport = false;

			// The array always has six slots, whatever the input length. Entries past index 5 are
			// dropped, and missing or null ones become new CharaData. For example, three inputs
			// give copies at slots 0–2 and fresh objects at 3–5, so slots 0–5 are never null.
			charas = new CharaData[6];
			for( int i = 0; i < 6; i++ )
			{
				if( (i < _charas.Length) &&
				    (_charas[i] != null) )
				{
					charas[i] = _charas[i].Clone;
				}
				else
				{
					charas[i] = new CharaData();
				}
			}

			// Returning this allows chaining, e.g. new FriendData().SetParam(...).
			return this;
		}

		/// ルーム機能用
		public FriendData SetParamForRoom( uint _chara_id, uint _chara_level, ushort _exlimit_count,
										   ulong _player_id, uint _player_rank, string _player_name,
										   string _comment, string _password, int _stageId, 
										   int _stageType, uint _missionId, int _maxPlayers, 
										   int _playerCount, uint _rtpvp_frame_id )
		{
			// Room-listing overload that takes separate values. Stats it does not receive are
			// fixed: skill_level, growth_count, ability_count and all plus values 0, luck 1.
			// favorite_flag and charas are not touched.
			player_id = _player_id;
			player_name = _player_name;
			public_id = 0;
			player_rank = _player_rank;
			last_access_date = new DateTime();
			last_login_date = new DateTime();
			chara_id = _chara_id;
			chara_level = _chara_level;
			skill_level = 0;
			growth_count = 0;
			exlimit_count = _exlimit_count;
			ability_count = 0;
			luck = 1;
			plus_s = 0;
			plus_a = 0;
			plus_d = 0;
			plus_sp = 0;
			in_date = new DateTime();

			friend_status = 0;
			add_friend_point = 0;

			comment = _comment;
			password = _password;
			stageId = _stageId;
			stageType = _stageType;
			missionId = _missionId;
			maxPlayers = _maxPlayers;
			playerCount = _playerCount;
			rtpvp_frame_id = _rtpvp_frame_id;

			isManagementSupport = false;

			return this;
		}
	
		/// ルーム機能用
		public FriendData SetParamForRoom( ExitGames.Client.MultiplayCode.MultiplayManager.RoomInfoData _roomInfoData )
		{
			// Maps the same way as the other overload but reads a RoomInfoData, which also
			// supplies skill_level, ability_count, luck and the plus values. growth_count is still
			// forced to 0, and the frame id comes from frameId.
			player_id = _roomInfoData.player_id;
			player_name = _roomInfoData.player_name;
			public_id = 0;
			player_rank = _roomInfoData.player_rank;
			last_access_date = new DateTime();
			last_login_date = new DateTime();
			chara_id = _roomInfoData.chara_id;
			chara_level = _roomInfoData.chara_level;
			skill_level = _roomInfoData.skill_level;
			growth_count = 0;
			exlimit_count = _roomInfoData.exlimit_count;
			ability_count = _roomInfoData.ability_count;
			luck = _roomInfoData.luck;
			plus_s = _roomInfoData.plus_s;
			plus_a = _roomInfoData.plus_a;
			plus_d = _roomInfoData.plus_d;
			plus_sp = _roomInfoData.plus_sp;
			in_date = new DateTime();

			friend_status = 0;
			add_friend_point = 0;

			comment = _roomInfoData.comment;
			password = _roomInfoData.password;
			stageId = _roomInfoData.stageId;
			stageType = _roomInfoData.stageType;
			missionId = _roomInfoData.missionId;
			maxPlayers = _roomInfoData.maxPlayers;
			playerCount = _roomInfoData.playerCount;
			rtpvp_frame_id = _roomInfoData.frameId;

			isManagementSupport = false;

			return this;
		}

		//===========================================================
		/// リーグ機能ランキング用：ヘッダ情報の受け渡し
		public FriendData SetParamForLeagueRanking( ulong _player_id, uint _player_rank,
													string _player_name, ulong _public_id, uint _seasonId, uint _leagueId,
													uint _titleId, uint _rank, uint _rankPoint, uint _rankFrame, CharaData[] _charas, byte _favorite_flag )
		{
			// Works like SetParam, but also stores public_id and overwrites the rtpvp title,
			// ranking, ranking points and frame with the league values.
			player_id = _player_id;
			player_name = _player_name;
			public_id = _public_id;
			player_rank = _player_rank;
			last_access_date = new DateTime();
			last_login_date = new DateTime();
			chara_id = _charas[0].chara_id;
			chara_level = _charas[0].chara_level;
			skill_level = _charas[0].skill_level;
			ability_count = _charas[0].ability_count;
			luck = _charas[0].luck;
			plus_s = _charas[0].plus_s;
			plus_a = _charas[0].plus_a;
			plus_d = _charas[0].plus_d;
			plus_sp = _charas[0].plus_sp;
			growth_count = (ushort)_charas[0].growth_count;
			exlimit_count = _charas[0].exlimit_count;
			in_date = new DateTime();

			friend_status = 0;
			favorite_flag = _favorite_flag;
			add_friend_point = 0;

			isManagementSupport = false;
			rtpvp_title_id		= _titleId;
			rtpvp_ranking		= _rank;
			rtpvp_ranking_pt	= _rankPoint;
			rtpvp_frame_id		= _rankFrame;

			charas = new CharaData[6];
			for( int i = 0; i < 6; i++ )
			{
				if( (i < _charas.Length) &&
				    (_charas[i] != null) )
				{
					charas[i] = _charas[i].Clone;
				}
				else
				{
					charas[i] = new CharaData();
				}
			}

			return this;
		}

		/// リーグ機能履歴用：ヘッダ情報の受け渡し
		public FriendData SetParamForLeagueRecord( ulong _player_id, uint _player_rank,
													string _player_name, ulong _public_id, DateTime _last_access_date, uint _seasonId, uint _leagueId,
													uint _titleId, uint _rank, uint _rankPoint, uint _rankFrame, CharaData[] _charas, byte _favorite_flag )
		{
			// Same as SetParamForLeagueRanking, except that _last_access_date is stored in both
			// last_access_date and last_login_date instead of MinValue.
			player_id = _player_id;
			player_name = _player_name;
			public_id = _public_id;
			player_rank = _player_rank;
			last_access_date = _last_access_date;
			last_login_date = _last_access_date;
			chara_id = _charas[0].chara_id;
			chara_level = _charas[0].chara_level;
			skill_level = _charas[0].skill_level;
			ability_count = _charas[0].ability_count;
			luck = _charas[0].luck;
			plus_s = _charas[0].plus_s;
			plus_a = _charas[0].plus_a;
			plus_d = _charas[0].plus_d;
			plus_sp = _charas[0].plus_sp;
			growth_count = (ushort)_charas[0].growth_count;
			exlimit_count = _charas[0].exlimit_count;
			in_date = new DateTime();

			friend_status = 0;
			favorite_flag = _favorite_flag;
			add_friend_point = 0;

			isManagementSupport = false;
			rtpvp_title_id		= _titleId;
			rtpvp_ranking		= _rank;
			rtpvp_ranking_pt	= _rankPoint;
			rtpvp_frame_id		= _rankFrame;

			charas = new CharaData[6];
			for( int i = 0; i < 6; i++ )
			{
				if( (i < _charas.Length) &&
				    (_charas[i] != null) )
				{
					charas[i] = _charas[i].Clone;
				}
				else
				{
					charas[i] = new CharaData();
				}
			}

			return this;
		}
		//===========================================================

		/// CharaData 作成
		public CharaData GetCharaData()
		{
			// Returns a new CharaData on each call, built only from the flat lead fields; charas
			// is not consulted. chara_no is set to ulong.MaxValue, and CharaData fields not listed
			// keep their constructor values.
			CharaData data = new CharaData();
			
			data.chara_no = ulong.MaxValue;
			data.chara_id = this.chara_id;
			data.chara_level = this.chara_level;
			data.skill_level = this.skill_level;
			data.ability_count = this.ability_count;
			data.luck = this.luck;
			data.plus_s = this.plus_s;
			data.plus_a = this.plus_a;
			data.plus_d = this.plus_d;
			data.plus_sp = this.plus_sp;
			data.growth_count = this.growth_count;
			data.exlimit_count = this.exlimit_count;
			data.favorite_flag = this.favorite_flag;
			return data;
		}

		public bool IsFriend()
		{
			// Only the exact value 1 counts as a friend.
			return friend_status == 1;
		}
	}
}
