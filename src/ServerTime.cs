/*
 * Reports server_time advanced by the whole seconds of real time elapsed since elapsed_time_point,
 * flooring any fraction.
 */
using System;

public class ServerTime : GameTime
{
    public ServerTime()
    {
    }

    public override DateTime GetNow()
    {
        System.Int32 status_date = UnityEngine.Mathf.FloorToInt( UnityEngine.Time.realtimeSinceStartup - elapsed_time_point );
        return server_time.AddSeconds( status_date );
    }
}
