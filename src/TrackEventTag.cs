/*
 * A tracking event name with per-region and per-platform tokens, all starting empty; getEventToken
 * picks one of them.
 */
using UnityEngine;

[System.Serializable]
public class TrackEventTag
{
	public string eventName;
	public string eventTokenJapan;
    public string eventTokenJapaniOS;
    public string eventTokenJapanAndroid;
	public string eventTokenGlobal;
    public string eventTokenGlobaliOS;
    public string eventTokenGlobalAndroid;

	public TrackEventTag()
	{
		eventName = string.Empty;
		eventTokenJapan = string.Empty;
		eventTokenGlobal = string.Empty;
        eventTokenJapaniOS = string.Empty;
        eventTokenJapanAndroid = string.Empty;
        eventTokenGlobaliOS = string.Empty;
        eventTokenGlobalAndroid = string.Empty;
    }

    public string getEventToken
    {
        get
        {
            // Picks by region only: the Japan Android token when SystemConfig.isJapanRom is true,
            // otherwise the Global Android token.
            if( SystemConfig.isJapanRom )
            {
                return eventTokenJapanAndroid;
            }
            else
            {
                return eventTokenGlobalAndroid;
            }
        }
    }
}
