using System;
using System.Linq;
using Net;
using UnityEngine;
using Xunit;
using static Frames;

// The summon screen, from the program's start to the results of one summon and a ten-draw
// (and of a ticket summon, which draws as many as its button says); a summon's line-up
// pages and rates page, the tutorial summon and the friend summon.
public class SummonScreenTests
{
	static bool OnScene(SceneList _scene)
	{
		return SingleObject<SceneManager>.instance.nowScene.scene == _scene.ToString();
	}

	// Boots; the debug page's calls take the player past the tutorial (whose screen lists only the
	// tutorial summon) and loads the player's data as the server holds it. Then opens the summon
	// screen as a home button does and returns the buttons of the rare summon.
	static GashaButton[] OpenRareSummon()
	{
		GameStart.Boot(600);
		Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
		// Jewels enough for one summon and a ten-draw (the debug page's item change).
		Call(cb => SingleObject<NetworkManager>.instance.ModItem(2, 100, cb));
		return RareSummonButtons();
	}

	static GashaButton[] RareSummonButtons()
	{
		return SummonItem("Rare summon").JewelButton.GetComponentsInChildren<GashaButton>();
	}

	static GashaListItem SummonItem(string _title)
	{
		return SummonItems().Single(item => item.titleLabel.text == _title);
	}

	static System.Collections.Generic.List<GashaListItem> SummonItems()
	{
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
		GashaPageManager gpm = null;
		RunUntil(() => (gpm = UnityEngine.Object.FindObjectOfType<GashaPageManager>()) != null && gpm.isReady);
		// Touches are taken once the page's transition has ended.
		RunUntil(() => UICamera.FirstEnabled() != null);
		return gpm.dataPageGashaTop.gashaListItem;
	}

	// The button picks the summon and opens its confirm page; the page's OK handler starts the
	// summon (the scene's OK button, not written, would call it). The show plays, then the result
	// screen lists the drawn units one by one: _units icons, each a unit the player now holds.
	static void Summon(GashaButton _button, int _units)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		Assert.True(NGUIHost.Tap(_button.gameObject));
		GashaPageManager gpm = UnityEngine.Object.FindObjectOfType<GashaPageManager>();
		if (ed.selectGashaData.gasha_type == SelectGashaData.GashaType.Ticket)
		{
			// The ticket confirm shows the button's draws; its OK sends the ticket draw.
			RunUntil(() => gpm.transitMode == TransitMode.Gasha_TicketGashaConfirm);
			Assert.Equal(_units + "回", gpm.dataPageTicketGashaConfirmData.NumberOfTimes.text);
			Assert.True(gpm.dataPageTicketGashaConfirmData.gashaOK.activeSelf);
			Assert.Equal(SingleObject<NetworkManager>.instance.startUpData.m_gasha_g_ticket[ed.selectGashaData.gasha_id.ToString()].confirm_message, gpm.dataPageTicketGashaConfirmData.body.text);
			gpm.OnClickTicketGashaStart();
		}
		else if (ed.selectGashaData.gasha_type == SelectGashaData.GashaType.Tutorial)
		{
			RunUntil(() => gpm.transitMode == TransitMode.Gasha_TutorialGashaConfirm);
			Assert.True(gpm.dataTutorialGashaConfirmData.gashaOK.activeSelf);
			gpm.OnClickGashaStart();
		}
		else
		{
			RunUntil(() => gpm.transitMode == TransitMode.Gasha_RareGashaConfirm);
			Assert.Equal(SelectGashaData.GashaType.Rare, ed.selectGashaData.gasha_type);
			Assert.True(gpm.dataRareGashaConfirmData.gashaOK.activeSelf);
			Assert.Equal(ed.GetRareGashaData(ed.selectGashaData.gasha_id).confirm_message, gpm.dataRareGashaConfirmData.body.text);
			gpm.OnClickGashaStart();
		}

		RunUntil(() => OnScene(SceneList.SceneGashaView));
		RunUntil(() => OnScene(SceneList.SceneGachaResult));
		GashaResultPageManager result = null;
		RunUntil(() => (result = UnityEngine.Object.FindObjectOfType<GashaResultPageManager>()) != null && result.isReady);
		Assert.Equal(TransitMode.GashaResult_Result, result.transitMode);
		RunUntil(() => result.dropView.tapLabelObject.activeSelf);
		UnitIconBase[] icons = result.dropView.grid.GetComponentsInChildren<UnitIconBase>();
		Assert.Equal(_units, icons.Length);
		Assert.All(icons, icon => Assert.True(icon.gameObject.activeSelf));
	}

	[Fact]
	public void OneSummonThenATenDrawPayJewelsAndBringEachDrawsUnitsToTheResult()
	{
		EngineHost.Reset();
		try
		{
			GashaButton single = OpenRareSummon().Single(b => b.countLabel.text == "1");
			ExternalData ed = SingleObject<ExternalData>.instance;
			uint jewel = ed.getPlayerJewel;
			int units = ed.userInfo.playerData.u_chara.Count;

			Summon(single, 1);

			GashaRareData rare = SingleObject<NetworkManager>.instance.startUpData.m_gasha_rare["1"];
			Assert.Equal(jewel - rare.once_consume_num, ed.getPlayerJewel);
			Assert.Equal(units + 1, ed.userInfo.playerData.u_chara.Count);
			Assert.Equal(units + 1, new UserInfo().Load().playerData.u_chara.Count);

			// Back on the summon screen, the rare summon now offers ten at once: its result lists the
			// ten units of this draw alone. Each confirm shows its summon's message (the master rows'
			// message set here, as a server's would be).
			rare.confirm_message = "Ten at once";
			SingleObject<NetworkManager>.instance.startUpData.m_gasha_g_ticket["1"].confirm_message = "One ticket";
			GashaButton ten = RareSummonButtons().Single(b => b.countLabel.text == rare.continuity_count.ToString());
			Summon(ten, 10);
			Assert.Equal(jewel - rare.once_consume_num - rare.continuity_consume_num, ed.getPlayerJewel);
			Assert.Equal(units + 11, ed.userInfo.playerData.u_chara.Count);

			// The ticket summon's one row of tickets: its button says ten draws, and ten units come
			// for the ticket it takes.
			GashaButton ticket = SummonItem("Ticket summon").TicketButton.GetComponentsInChildren<GashaButton>().Single();
			Assert.Equal("10", ticket.countLabel.text);
			Summon(ticket, 10);
			Assert.Equal(units + 21, ed.userInfo.playerData.u_chara.Count);
			Assert.Equal(0u, ed.GetGashaTicketPossess(1));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	[Fact]
	public void TutorialSummonIsFreeThenASummonShowsItsLineUpAndRatesAndTheFriendSummonPaysFriendPoints()
	{
		EngineHost.Reset();
		try
		{
			GameStart.Boot(600);
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			// In the tutorial the screen offers the tutorial summon alone; its first draw is free.
			GashaListItem tutorial = Assert.Single(SummonItems());
			Assert.Equal("Tutorial summon", tutorial.titleLabel.text);
			uint jewel = ed.getPlayerJewel;
			Summon(tutorial.JewelButton.GetComponentsInChildren<GashaButton>().Single(), 1);
			Assert.Equal(SelectGashaData.GashaType.Tutorial, ed.selectGashaData.gasha_type);
			Assert.Equal(jewel, ed.getPlayerJewel);

			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			// Friend points for one friend summon (the debug page's item change).
			Call(cb => nm.ModItem((uint)GameConfig.PresentItemType.FriendPoint, 300, cb));

			// The rare summon's pages: its banner, then a card page for each unit of its line-up, the
			// card loaded; the arrows step through them and wrap round.
			GashaListItem rare = SummonItem("Rare summon");
			GashaDetailRollListAdviser pages = rare.GetComponentInChildren<GashaDetailRollListAdviser>();
			Assert.Equal(3, pages.max);
			Assert.True(rare.rightArrow.activeSelf);
			GashaCharaDetail[] lineUp = pages.contents.GetComponentsInChildren<GashaCharaDetail>();
			Assert.Equal(new[] { "icon_rare_3", "icon_rare_4" }, lineUp.Select(p => p.rareSprite.spriteName).ToArray());
			RunUntil(() => lineUp.All(p => p.cardTexture.enabled && p.cardTexture.mainTexture != null));
			rare.OnClickRightArrow();
			rare.OnClickRightArrow();
			Assert.Equal(2, pages.target);
			rare.OnClickRightArrow();
			Assert.Equal(0, pages.target);

			// Its detail button opens the summon's rates page in the web view; the page's close link
			// closes it.
			WebViewManager wvm = SingleObject<WebViewManager>.instance;
			rare.OnClickRareGashaDetail();
			RunUntil(() => wvm.wvpm.wcd.webviewType == WebviewType.GashaDetail);
			Assert.Equal(WebviewPageManager.GetPageURL("gasha.html", "type=rare&id=1"), wvm.previousURL);
			wvm.OpenCallbackWebview(WebviewPageManager.GetPageURL("gasha.html", "type=rare&id=1&close"));
			RunUntil(() => wvm.wvpm.transitMode == TransitMode.Transit_NONE);

			// The friend summon's confirm shows the points held; its OK draws one unit for its points.
			GashaListItem friend = SummonItem("Friend summon");
			GashaFriendData friendSummon = nm.startUpData.m_gasha_friend["1"];
			int units = ed.userInfo.playerData.u_chara.Count;
			friend.OnClickFriendGasha();
			GashaPageManager gpm = UnityEngine.Object.FindObjectOfType<GashaPageManager>();
			RunUntil(() => gpm.transitMode == TransitMode.Gasha_FriendGashaConfirm);
			Assert.StartsWith("300 ", gpm.dataPageFriendGashaConfirmData.totalJewelNum.text);
			Assert.True(gpm.dataPageFriendGashaConfirmData.gashaOK.activeSelf);
			gpm.OnClickFriendGashaStart();
			RunUntil(() => OnScene(SceneList.SceneGachaResult));
			Call(cb => nm.Player(cb));
			Assert.Equal(300u - (uint)friendSummon.once_consume_num, ed.getFriendPoint);
			Assert.Equal(units + 1, ed.userInfo.playerData.u_chara.Count);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The event summon ended after the list was loaded (the client's copy still has it open, with its end
	// date shown): the server refuses its OK as closed, the ended dialog says so, and its OK shows the
	// summon list again.
	[Fact]
	public void ASummonEndedSinceTheListWasLoadedShowsItsEndedDialogThenTheList()
	{
		EngineHost.Reset();
		try
		{
			GameStart.Boot(600);
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			nm.startUpData.m_gasha_rare["2"].ed_date = DateTime.Now.AddDays(1);
			uint jewel = ed.getPlayerJewel;
			GashaListItem item = SummonItem("Event summon");
			// Its row shows its end date.
			Assert.Matches(@"^終了日時 \d{4}/\d\d/\d\d \d\d:\d\d$", item.timeLabel.text);
			Assert.True(NGUIHost.Tap(item.JewelButton.GetComponentsInChildren<GashaButton>().First().gameObject));
			GashaPageManager gpm = UnityEngine.Object.FindObjectOfType<GashaPageManager>();
			RunUntil(() => gpm.transitMode == TransitMode.Gasha_EventGashaConfirm);
			gpm.OnClickGashaStart();
			CommonPageManager cpm = SingleObject<CommonManager>.instance.pageManager;
			RunUntil(() => cpm.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.Equal("このガチャは終了しました。", cpm.dataPageConfirmDialogWindow.bodyText);
			Assert.True(NGUIHost.Tap(cpm.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => gpm.transitMode == TransitMode.Gasha_Top && cpm.transitMode == TransitMode.Common_In);
			Assert.Equal(jewel, ed.getPlayerJewel);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
