using System;
using System.Collections.Generic;
using System.Linq;
using Net;
using UnityEngine;
using Xunit;
using static Frames;

// The present box's job from the program's start: a present received from its row, an
// expired one, then all the rest at once (one of them expired, left out of the list received).
public class PresentBoxScreenTests
{
	// Taps the list's row of present _no and runs until the box's page has answered.
	static void TapRow(PresentBoxPageManager _pbpm, ulong _no, TransitMode _page)
	{
		InfiniteScrollPresentBoxListItem row = null;
		RunUntil(() => (row = _pbpm.presentBoxList.GetComponentsInChildren<InfiniteScrollPresentBoxListItem>(true)
			.SingleOrDefault(r => r.itemData != null && ((InfiniteScrollPresentBoxListItem.PresentBox)r.itemData).boxData.box_no == _no)) != null);
		// Touches are taken once the page's transition has ended.
		RunUntil(() => UICamera.FirstEnabled() != null);
		Assert.True(NGUIHost.Tap(row.gameObject));
		RunUntil(() => _pbpm.transitMode == _page);
	}

	[Fact]
	public void PresentBoxReceivesOneReportsAnExpiredOneAndReceivesTheRest()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			// The player's data as the server holds it (a debug page call loads it), and a level-3
			// unit present added as the debug page's box add sends it.
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			EventInfoData unit = new EventInfoData(1, 1, (uint)GameConfig.PresentItemType.Charactor) { chara_id = 1002, chara_level = 3 };
			Call(cb => nm.AddBox(new Dictionary<string, EventInfoData> { { "1", unit } }, cb));

			SingleObject<SceneManager>.instance.LoadScene(SceneList.ScenePresentBox, TransitMode.PresentBox_Top);
			PresentBoxPageManager pbpm = null;
			RunUntil(() => (pbpm = UnityEngine.Object.FindObjectOfType<PresentBoxPageManager>()) != null && pbpm.isReady);

			// The coin present, received from its row.
			uint coin = ed.getPlayerCoin;
			TapRow(pbpm, 1, TransitMode.PresentBox_Confirm);
			Assert.Equal(coin + 500, ed.getPlayerCoin);
			pbpm.OnClickPresentBoxConfirmOk();
			RunUntil(() => ed.userInfo.boxListData.u_box.Count == 3);

			// The present past its limit date: nothing is given, the confirm says it expired, and it
			// leaves the box.
			uint friendPoint = ed.getFriendPoint;
			BoxData expired = ed.userInfo.boxListData.u_box["2"];
			TapRow(pbpm, 2, TransitMode.PresentBox_Confirm);
			Assert.Equal(friendPoint, ed.getFriendPoint);
			Assert.Contains(ed.GetItemExpireLanguage(new[] { expired }), pbpm.dataPagePresentBoxConfirm.bodyText);
			pbpm.OnClickPresentBoxConfirmOk();
			RunUntil(() => ed.userInfo.boxListData.u_box.Count == 2);

			// All the rest at once: the unit comes with its level; the expired present is not listed.
			int units = ed.userInfo.playerData.u_chara.Count;
			string expiredName = ed.GetItemLanguage(ed.userInfo.boxListData.u_box["3"]);
			pbpm.OnClickAllGetButton();
			RunUntil(() => pbpm.transitMode == TransitMode.PresentBox_AllConfirm);
			string received = pbpm.dataPagePresentBoxAllConfirm.detailValue.text;
			Assert.Single(received.Split('\n'));
			Assert.DoesNotContain(expiredName, received);
			Assert.Equal(friendPoint, ed.getFriendPoint);
			Assert.Equal(units + 1, ed.userInfo.playerData.u_chara.Count);
			CharaData got = ed.userInfo.playerData.u_chara.Values.OrderBy(c => c.chara_no).Last();
			Assert.Equal(1002u, got.chara_id);
			Assert.Equal(3u, got.chara_level);
			Call(cb => nm.BoxList(cb));
			Assert.Empty(ed.userInfo.boxListData.u_box);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The header is shown on the box: the coins a present gives show there at once, as the record has them. A summon
	// ticket present's confirm names the ticket.
	[Fact]
	public void AReceivedPresentsCoinsShowInTheHeader()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			ExternalData ed = SingleObject<ExternalData>.instance;
			Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
			// A summon ticket present (the debug page's box add), whose name comes from the ticket list, and one of limited coin 1.
			EventInfoData ticket = new EventInfoData(1, 2, (uint)GameConfig.PresentItemType.GashaTicket) { g_ticket_id = 1 };
			EventInfoData limited = new EventInfoData(2, 3, (uint)GameConfig.PresentItemType.Gem_Limited, 0, 1);
			Call(cb => SingleObject<NetworkManager>.instance.AddBox(new Dictionary<string, EventInfoData> { { "1", ticket }, { "2", limited } }, cb));
			SingleObject<SceneManager>.instance.LoadScene(SceneList.ScenePresentBox, TransitMode.PresentBox_Top);
			PresentBoxPageManager pbpm = null;
			RunUntil(() => (pbpm = UnityEngine.Object.FindObjectOfType<PresentBoxPageManager>()) != null && pbpm.isReady);

			TapRow(pbpm, 4, TransitMode.PresentBox_Confirm);
			Assert.StartsWith("ガシャチケット ×2", pbpm.dataPagePresentBoxConfirm.bodyText);
			pbpm.OnClickPresentBoxConfirmOk();
			RunUntil(() => pbpm.transitMode == TransitMode.PresentBox_Top);

			// The limited coin present: its confirm names the coin, and the player's count of it is given.
			TapRow(pbpm, 5, TransitMode.PresentBox_Confirm);
			Assert.StartsWith("限定コイン ×3", pbpm.dataPagePresentBoxConfirm.bodyText);
			pbpm.OnClickPresentBoxConfirmOk();
			RunUntil(() => pbpm.transitMode == TransitMode.PresentBox_Top);
			Call(cb => SingleObject<NetworkManager>.instance.JewelShopList(cb));
			Assert.Equal(3u, ed.getPlayerConsumePointMaxCap(GameConfig.PresentItemType.Gem_Limited, 1));

			uint coin = ed.getPlayerCoin;
			TapRow(pbpm, 1, TransitMode.PresentBox_Confirm);
			GameStart.Run(2);
			Assert.Equal((coin + 500).ToString(), SingleObject<CommonManager>.instance.pageManager.dataPageCommon.header.coinLabel.text);

			// The shop's limited coin button (the shop's scene is not here; it fetches the shop list as the league's coin
			// button does, above) opens the Nekobaa limited coin page, which shows the count held.
			EngineHost.RegisterScene(SceneList.SceneNekobaa.ToString(), typeof(NekobaaPageManager), typeof(NekobaaScreenTests.ShopContentSlots));
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneNekobaa, TransitMode.Shop_LimitedCoinFirst);
			NekobaaPageManager nbpm = null;
			RunUntil(() => (nbpm = UnityEngine.Object.FindObjectOfType<NekobaaPageManager>()) != null && nbpm.isReady);
			Assert.Equal("3", nbpm.dataNowNekobaaContents.pageContents.activeInfoObject.pointLabel.text);
			// Its item (no limit) bought once: the list still shows it, with one coin left.
			NekobaaShopContents contents = nbpm.dataNowNekobaaContents.pageContents;
			NekobaaListItem[] rows = null;
			RunUntil(() => (rows = contents.GetComponentsInChildren<NekobaaListItem>(true)).Length == 1);
			rows[0].OnClickBuy();
			RunUntil(() => nbpm.transitMode == TransitMode.Shop_LimitedCoinConfirm);
			nbpm.OnClickBuyConfirmOk();
			CommonManager cm = SingleObject<CommonManager>.instance;
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => contents.activeInfoObject.pointLabel.text == "1");
			GameStart.Run(60);
			Assert.Equal(new[] { "2" }, contents.GetComponentsInChildren<NekobaaListItem>(true).Where(r => r.gameObject.activeInHierarchy).Select(r => r.priceLabel.text).ToArray());
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// A present taken on another device (the box's list still shows it): the box's error page answers the refused
	// reply, with no network error dialog over it; its OK shows the box's list again.
	[Fact]
	public void APresentTakenElsewhereShowsOnlyTheBoxsErrorPage()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<SceneManager>.instance.LoadScene(SceneList.ScenePresentBox, TransitMode.PresentBox_Top);
			PresentBoxPageManager pbpm = null;
			RunUntil(() => (pbpm = UnityEngine.Object.FindObjectOfType<PresentBoxPageManager>()) != null && pbpm.isReady);

			Call(cb => nm.BoxGet(new List<ulong> { 1 }, cb));
			TapRow(pbpm, 1, TransitMode.PresentBox_Error);
			GameStart.Run(60);
			Assert.NotEqual(TransitMode.Common_ConfirmDialogWindow, cm.pageManager.transitMode);
			pbpm.OnClickPresentBoxErrorOk();
			RunUntil(() => pbpm.transitMode == TransitMode.PresentBox_Top);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The server cannot be reached when a present's row is tapped: the network error dialog answers, not the box's
	// error page, which would say the present was already received or expired. Once the server is back its OK boots
	// again, with the earlier session's state (here a tower battle's mode) cleared.
	[Fact]
	public void APresentTappedWithTheServerDownShowsTheNetworkErrorDialog()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			CommonManager cm = SingleObject<CommonManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
			ed.battleMode = GameConfig.BattleMode.Tower;
			SingleObject<SceneManager>.instance.LoadScene(SceneList.ScenePresentBox, TransitMode.PresentBox_Top);
			PresentBoxPageManager pbpm = null;
			RunUntil(() => (pbpm = UnityEngine.Object.FindObjectOfType<PresentBoxPageManager>()) != null && pbpm.isReady);
			RunUntil(() => pbpm.presentBoxList.GetComponentsInChildren<InfiniteScrollPresentBoxListItem>(true).Any(r => r.itemData != null));

			GameStart.server.Stop();
			TapRow(pbpm, 1, TransitMode.PresentBox_Top);
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			GameStart.Run(60);
			Assert.Equal(ed.GetLanguageData("system_491"), cm.pageManager.dataPageConfirmDialogWindow.bodyText);
			Assert.Equal(TransitMode.PresentBox_Top, pbpm.transitMode);

			int port = new System.Uri(GameStart.server.Url).Port;
			GameStart.server = new GameServer.Server();
			GameStart.server.Start(port);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => UnityEngine.Object.FindObjectOfType<HomeManager>() != null && UnityEngine.Object.FindObjectOfType<HomeManager>().isReady);
			Assert.Equal(GameConfig.BattleMode.Normal, ed.battleMode);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
