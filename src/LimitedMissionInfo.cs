/*
 * Plain counters and times for a count-limited mission, with no logic of its own.
 */
using System;

/// <summary>
/// 回数限定ミッションの残り回数
/// </summary>
public class LimitedMissionInfo
{
	public enum ResetType
	{
		None = 0,
		Daily = 1,
		Never = 2,
	}

	public uint limitedCount;
	public uint count;
	public DateTime resetTime;
	public ResetType resetType;
	public DateTime EndTime;
}
