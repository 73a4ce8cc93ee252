/*
 * Converts local time to Unix seconds, treats end times at or after a fixed far-future standing
 * date as permanent events, and turns the time left until a friend is removed into a stage number
 * and a display count.
 */
using System;

/// <summary>
/// 時刻の小物: 今の時刻、UNIX 時刻、常設イベントの終了日時、フレンド解除までの残り時間
/// </summary>
public static class TimeUtility
{
	/// <summary>常設 (終わりの無い) イベントの終了日時</summary>
	static readonly DateTime standingDate = new DateTime(2099, 12, 31, 23, 59, 59);

	/// <summary>
	/// The epoch is marked UTC, so subtracting it from a universal time gives the seconds since the
	/// epoch.
	/// </summary>
	static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>フレンド解除の予告を始める残り日数</summary>
	const int FRIEND_NOTICE_DAYS = 5;

	/// <summary>今の時刻</summary>
	public static DateTime GetNow()
	{
		return DateTime.Now;
	}

	/// <summary>今の UNIX 時刻 (秒)</summary>
	public static int GetNowTime()
	{
		return (int)GetUnixTime(GetNow());
	}

	/// <summary>UNIX 時刻 (秒)。1970 年より前は負</summary>
	public static long GetUnixTime(DateTime _date)
	{
		// Floor rounds toward minus infinity, so half a second before the epoch gives -1, not 0.
		return (long)Math.Floor((_date.ToUniversalTime() - unixEpoch).TotalSeconds);
	}

	/// <summary>有効な時刻か (未設定の日時は 1970 年より前になる)</summary>
	public static bool isValidTime(long _unixTime)
	{
		// Zero also counts as invalid, so the epoch instant itself is rejected.
		return _unixTime > 0;
	}

	/// <summary>
	/// サーバーの日時を端末の時刻帯で表す (UTC で届いた日時だけ変換する)
	/// </summary>
	public static DateTime CalcTimeDifference(DateTime _date)
	{
		// Local and Unspecified dates are returned unchanged.
		return _date.Kind == DateTimeKind.Utc ? _date.ToLocalTime() : _date;
	}

	/// <summary>常設イベントの終了日時</summary>
	public static DateTime GetStandingDate()
	{
		return standingDate;
	}

	/// <summary>終了日時が常設のものか</summary>
	public static bool IsStandingEvent(DateTime _edDate)
	{
		// Uses >=, so any end time at or after the standing date counts as permanent.
		return _edDate >= standingDate;
	}

	/// <summary>
	/// フレンド解除までの段階: 0 解除済み、1 まだ先、2 解除 _noticeDays 日前から、3 解除当日 (残り 1 日未満)
	/// </summary>
	public static int FriendTimeType(DateTime _hiddenDate, DateTime? _now = null, int? _noticeDays = null, string _dayFormat = null, string _hourFormat = null)
	{
		// The checks run in order: past (0), under one day (3), within the notice days (2),
		// otherwise 1. With 5 notice days, 0.5 days gives 3, and 4.5 or exactly 5 days give 2.
		TimeSpan remain = _hiddenDate - (_now ?? GetNow());
		if (remain.TotalSeconds <= 0)
		{
			return 0;
		}
		if (remain.TotalDays < 1)
		{
			return 3;
		}
		if (remain.TotalDays <= (_noticeDays ?? FRIEND_NOTICE_DAYS))
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// フレンド解除までの残り: 当日は時間、それ以外は日数 (端数は切り上げ)。書式があればそれで整える
	/// </summary>
	public static string FriendTimeData(DateTime _hiddenDate, DateTime? _now = null, int? _noticeDays = null, string _dayFormat = null, string _hourFormat = null)
	{
		TimeSpan remain = _hiddenDate - (_now ?? GetNow());
		if (remain.TotalSeconds <= 0)
		{
			return "0";
		}
		if (FriendTimeType(_hiddenDate, _now, _noticeDays, _dayFormat, _hourFormat) == 3)
		{
			// Ceiling rounds any part up: 2 h 10 m left shows 3 hours, and 4.2 days left shows 5
			// days.
			int hours = (int)Math.Ceiling(remain.TotalHours);
			return string.IsNullOrEmpty(_hourFormat) ? hours.ToString() : string.Format(_hourFormat, hours);
		}
		int days = (int)Math.Ceiling(remain.TotalDays);
		return string.IsNullOrEmpty(_dayFormat) ? days.ToString() : string.Format(_dayFormat, days);
	}
}
