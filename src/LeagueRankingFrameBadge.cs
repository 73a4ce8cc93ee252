/*
 * On click, opens the frame-badge confirm window, whose callback simply invokes the close action
 * it is given.
 */
using System;
using UnityEngine;

public class LeagueRankingFrameBadge : LanguageUtil
{
	public UISprite frameBadge;

	private static Action<Action> bud;

	public void OnClickLeagueFrameBadge()
	{
		this.cm.OpenConfirmFrameWindow(CommonManager.ConfirmFrameWindowType.FrameBadgeConfirm, delegate(Action close)
		{
			close.Invoke();
		}, new object[0]);
	}
}
