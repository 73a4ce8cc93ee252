// Stand-in for the game's wrapper of the install-tracking SDK: nothing is sent anywhere; the event
// tokens it is given are kept for the run.
using System.Collections.Generic;

public static class AdjustManager
{
	/// <summary>Event tokens sent so far, oldest first.</summary>
	public static readonly List<string> trackedEvents = new List<string>();

	public static void TutorialEvent(string eventToken)
	{
		trackedEvents.Add(eventToken);
	}
}
