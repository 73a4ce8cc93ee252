/*
 * Serializable record of the chosen stage and mission; SetStageData and SetMissionData fill the
 * two halves independently. The invited-friend list is tied to mission_id: it is emptied when a
 * different mission is chosen, and duplicate ids are never added.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 遊ぶために選んだステージとミッション (セーブデータに残る)。マルチの招待を送ったフレンドもミッションごとに覚える
/// </summary>
[Serializable]
public class SelectMissionData
{
	public int stage_id;
	public int stage_public_id;
	/// <summary>ステージ番号の表示 ("STAGE" + 番号)</summary>
	public string stage_label = string.Empty;
	public string stage_name = string.Empty;
	/// <summary>GameConfig.StageCategory の値</summary>
	public int category;

	public int mission_id;
	public int mission_public_id;
	/// <summary>ミッション名</summary>
	public string name = string.Empty;
	public bool isClear;
	/// <summary>サブミッションごとの達成</summary>
	public bool[] subMissionClears = new bool[0];
	/// <summary>マルチで遊ぶか</summary>
	public bool isMulti;

	/// <summary>招待を送ったフレンド</summary>
	public List<ulong> invitedMailFriends = new List<ulong>();

	public void SetStageData(int _stageId, int _stagePublicId, string _stageLabel, string _stageName, GameConfig.StageCategory _category)
	{
		stage_id = _stageId;
		stage_public_id = _stagePublicId;
		stage_label = _stageLabel;
		stage_name = _stageName;
		// Stored as the enum's int value.
		category = (int)_category;
	}

	/// <summary>
	/// ミッションを選ぶ (別のミッションになったら招待済みのフレンドを忘れる)
	/// </summary>
	public void SetMissionData(int _missionId, bool _isClear, int _missionPublicId, string _name, bool[] _subMissionClears, bool _isMulti)
	{
		// Choosing the same mission id again keeps the list, so updating its clear flags does not
		// forget earlier invites.
		if (mission_id != _missionId)
		{
			invitedMailFriends.Clear();
		}
		mission_id = _missionId;
		isClear = _isClear;
		mission_public_id = _missionPublicId;
		name = _name;
		// The caller's array is stored itself, not copied, so later changes to it also show here.
		subMissionClears = _subMissionClears;
		isMulti = _isMulti;
	}

	/// <summary>招待を送ったフレンドを覚える</summary>
	public void SetInvitedFriend(ulong _playerId)
	{
		// Contains scans the list linearly, which keeps each player id at most once.
		if (!invitedMailFriends.Contains(_playerId))
		{
			invitedMailFriends.Add(_playerId);
		}
	}
}
