/*
 * Holds the gacha chosen for a draw: its type and id, play count, confirm message, amount used and
 * total remaining, bonus display data and ticket data. Constructors build it from raw values or
 * from defaults. Others take the id, message and bonus fields from friend, rare, step-up or ticket
 * data while copying play_count, used and total from an existing SelectGashaData.
 * SetFriendGashaData rescales used afterwards.
 */
using System;
using Net;
using UnityEngine;

/// <summary>
/// ガチャ選択用データ
/// </summary>
[Serializable]
public class SelectGashaData
{
	// ガチャタイプ
	public enum GashaType
	{
		Friend = 0,
		Rare = 1,
		Event = 2,
		Tutorial = 3,
		EventOneMulti = 4,
		Stepup = 5,
		DailySingle = 6,
		DailyEventOneMulti = 7,
		Ticket = 8,
		None = -1,
	}

	//ガチャ種類
	public GashaType gasha_type;

	//ガチャID
	public uint gasha_id;
	
	//ガチャStepupID
	public ushort gasha_stepup_id;

	//ガチャ回数
	public uint play_count;

	//メッセージ
	public string body;

	//回したときに使った量
	public uint used;

	//残りガチャ青玉
	public uint total;

	//ボーナス文言表示フラグ
	public byte bonus_flag;

	//ボーナスの残りカウント
	public uint bonus_count;

	//ガチャチケット所持数
	public uint myTicketCount;

	//ガチャチケットのガチャID
	public uint g_ticket_id;

	public bool is_gold;

	// コンストラクタ
	public SelectGashaData( GashaType _gasha_type,uint _gasha_id,uint _play_count,string _body,uint _used,uint _total)
	{
		gasha_type = _gasha_type;
		gasha_id = _gasha_id;
		is_gold = false;
		play_count = _play_count;
		body = _body;
		used = _used;
		total = _total;
	}

	/// <summary>
	/// （ガチャチケット用）コンストラクタ
	/// </summary>
	public SelectGashaData(GashaType _gasha_type, uint _gasha_id, uint _g_ticket_id, bool _is_gold, string _body, uint _used, uint _total)
	{
		// Ticket draws built through this constructor always count as one play; myTicketCount and
		// the bonus fields stay zero.
		gasha_type = _gasha_type;
		gasha_id = _gasha_id;
		g_ticket_id = _g_ticket_id;
		is_gold = _is_gold;

		play_count = 1;
		body = _body;
		used = _used;
		total = _total;
	}
    
	public SelectGashaData(GashaType _gasha_type, uint _gasha_id, uint _used, uint _total)
	{
		gasha_type = _gasha_type;
		gasha_id = _gasha_id;
		is_gold = false;

		play_count = 1;
		body = string.Empty;
		used = _used;
		total = _total;
	}

	public SelectGashaData()
	{
		// Setting None matters because the enum's default value 0 is Friend.
		gasha_type = GashaType.None;
		gasha_id = 0;
		gasha_stepup_id = 0;
		play_count = 0;
		body = string.Empty;
		used = 0;
		total = 0;
		bonus_flag = 0;
		bonus_count = 0;
		myTicketCount = 0;
		g_ticket_id = 0;
		is_gold = false;
	}

	// フレンドガチャから作成
	public SelectGashaData(GashaFriendData _data, SelectGashaData _selectGashaData)
	{
		gasha_type = GashaType.Friend;
		gasha_id = _data.gasha_friend_id;
		gasha_stepup_id = 0;
		// Only play_count, used and total come from the passed SelectGashaData, so it must be
		// non-null.
		play_count = _selectGashaData.play_count;
		body = _data.confirm_message;
		used = _selectGashaData.used;
		total = _selectGashaData.total;
		bonus_flag = 0;
		bonus_count = 0;
		myTicketCount = 0;
		g_ticket_id = 0;
		is_gold = false;
	}

	// レアガチャから作成
	public SelectGashaData(GashaRareData _data, SelectGashaData _selectGashaData)
	{
		// The numeric gasha_rare_type is cast directly, so for example 1 becomes Rare and 2
		// becomes Event; a number with no member yields an unnamed GashaType value.
		gasha_type = (GashaType)_data.gasha_rare_type;
		gasha_id = _data.gasha_rare_id;
		gasha_stepup_id = 0;
		play_count = _selectGashaData.play_count;
		body = _data.confirm_message;
		used = _selectGashaData.used;
		total = _selectGashaData.total;
		bonus_flag = _data.bonus_flag;
		bonus_count = _data.bonus_count;
		myTicketCount = 0;
		g_ticket_id = 0;
		is_gold = false;
	}

	// (ガチャチケット用)ガチャIDから作成
	public SelectGashaData(GashaTicketOpenData _data, uint _play_count, uint _used, uint _total, uint _ticket_id, uint _ticket_count, bool _is_gold)
	{
		gasha_type = GashaType.Ticket;
		// gasha_id comes from the ticket open data while g_ticket_id is the passed ticket id, so
		// the two can differ.
		gasha_id = _data.gasha_g_ticket_id;
		gasha_stepup_id = 0;
		play_count = _play_count;
		body = _data.confirm_message;
		used = _used;
		total = _total;
		bonus_flag = 0;
		bonus_count = 0;
		myTicketCount = _ticket_count;
		g_ticket_id = _ticket_id;
		is_gold = _is_gold;
	}

	public SelectGashaData(StepupRareGashaData _data, SelectGashaData _selectGashaData)
	{
		gasha_type = GashaType.Stepup;
		gasha_id = _data.gashaRareData.gasha_rare_id;
		// Though the type is Stepup, gasha_stepup_id stays 0; the id, message and bonus fields
		// come from the nested rare data.
		gasha_stepup_id = 0;
		play_count = _selectGashaData.play_count;
		body = _data.gashaRareData.confirm_message;
		used = _selectGashaData.used;
		total = _selectGashaData.total;
		bonus_flag = _data.gashaRareData.bonus_flag;
		bonus_count = _data.gashaRareData.bonus_count;
		myTicketCount = 0;
		g_ticket_id = 0;
		is_gold = false;

	}

	public void SetFriendGashaData( uint _play_count )
	{
		play_count = _play_count;
		// Multiplies the current used by the new count, so used 5 with count 10 gives 50; calling
		// it again multiplies once more.
		used = _play_count * used;
	}

}
