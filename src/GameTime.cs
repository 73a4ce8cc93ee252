/*
 * Keeps a time with its elapsed-seconds mark; GetNow returns the local clock and is overridable.
 */
using System;

/// <summary>
/// ゲーム内の「今」を返す時計。server_time を elapsed_time_point（起動からの秒）に受け取った時刻とする。
/// </summary>
public class GameTime
{
	public DateTime server_time = DateTime.Now;
	public float elapsed_time_point;

	public virtual DateTime GetNow()
	{
		return DateTime.Now;
	}
}
