using System.Collections.Generic;
using System.Linq;
using Net;
using UnityEngine;
using Xunit;
using static Frames;

// The ways to the shop's jewel purchase from a summon (the shop's scene is not here): the confirm of
// a summon the player's jewels do not cover, the full unit list's dialog; and a purchase attempt
// with the store answering unpaid.
public class PurchaseScreenTests
{
	static GashaButton RareSummonButton(string _count)
	{
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top);
		GashaPageManager gpm = null;
		RunUntil(() => (gpm = Object.FindObjectOfType<GashaPageManager>()) != null && gpm.isReady);
		RunUntil(() => UICamera.FirstEnabled() != null);
		GashaListItem rare = gpm.dataPageGashaTop.gashaListItem.Single(item => item.titleLabel.text == "Rare summon");
		return rare.JewelButton.GetComponentsInChildren<GashaButton>().Single(b => b.countLabel.text == _count);
	}

	[Fact]
	public void TooFewJewelsOrAFullUnitListLeadToTheShopWhereAnUnpaidPurchaseGivesNoJewels()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			Assert.Equal(10u, ed.getPlayerJewel);

			// A ten-draw (50 jewels) with 10: its confirm shows the shortage instead of OK; the
			// page's shop button moves to the shop.
			Assert.True(NGUIHost.Tap(RareSummonButton("10").gameObject));
			GashaPageManager gpm = Object.FindObjectOfType<GashaPageManager>();
			RunUntil(() => gpm.transitMode == TransitMode.Gasha_RareGashaConfirm);
			GashaPageManager.DataRareGashaConfirmData confirm = gpm.dataRareGashaConfirmData;
			Assert.True(confirm.gashaNG.activeSelf);
			Assert.False(confirm.gashaOK.activeSelf);
			Assert.Equal("ジュエルが足りません。", confirm.error.text);
			Assert.Equal("10 個", confirm.totalJewelNum.text);
			gpm.OnClickMoveShopRareGashaConfirm();
			RunUntil(() => sm.nowScene.scene == SceneList.SceneShop.ToString());

			// The shop's jewel page buys through the purchase manager; the store answers unpaid, so no
			// jewels come, on the client or in the server's record.
			bool? paid = null;
			SingleObject<PurchaseManager>.instance.Purchase("jewel_1", p => paid = p);
			Assert.False(paid);
			Assert.False(SingleObject<PurchaseManager>.instance.isPurchasing);
			Call(cb => nm.Player(cb));
			Assert.Equal(10u, ed.getPlayerJewel);

			// With the unit list full, a summon's OK opens the full list's dialog; its extend button
			// moves to the shop.
			Call(cb => nm.AddChara(new Dictionary<string, EventInfoData> {
				{ "1", new EventInfoData { chara_id = 1002, num = (uint)(ed.getCharaListMax - ed.userCharas.Count) } } }, cb));
			Call(cb => nm.Player(cb));
			Assert.True(NGUIHost.Tap(RareSummonButton("1").gameObject));
			gpm = Object.FindObjectOfType<GashaPageManager>();
			RunUntil(() => gpm.transitMode == TransitMode.Gasha_RareGashaConfirm);
			gpm.OnClickGashaStart();
			RunUntil(() => cm.isOpenCharaListFullDialog);
			CommonPageManager.DataPageCharaListFullDialogWindow full = cm.pageManager.dataPageCharaListFullDialogWindow;
			Assert.Equal("ユニット所持数が上限です", full.headerText);
			Assert.Equal("ユニットを売却・強化合成するか、所持枠を増やしてください。", full.bodyText);
			Assert.Equal(new[] { "売却", "所持枠拡張", "強化合成", "確認" }, full.window.buttons.Select(b => b.label.text).ToArray());
			Assert.True(NGUIHost.Tap(full.window.buttons[1].gameObject));
			RunUntil(() => sm.nowScene.scene == SceneList.SceneShop.ToString());
			Assert.Equal(10u, ed.getPlayerJewel);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}

	// The full list's dialog, closed by its confirm after a summon's OK, opens again on the move to the
	// stories: its confirm now ends that move, so the transit mask is down and the back key answers.
	[Fact]
	public void AFullListsConfirmAfterASummonsEndsTheNextMovesDialog()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			Call(cb => nm.AddChara(new Dictionary<string, EventInfoData> {
				{ "1", new EventInfoData { chara_id = 1002, num = (uint)(ed.getCharaListMax - ed.userCharas.Count) } } }, cb));
			Call(cb => nm.Player(cb));
			Assert.True(NGUIHost.Tap(RareSummonButton("1").gameObject));
			GashaPageManager gpm = Object.FindObjectOfType<GashaPageManager>();
			RunUntil(() => gpm.transitMode == TransitMode.Gasha_RareGashaConfirm);
			gpm.OnClickGashaStart();
			RunUntil(() => cm.isOpenCharaListFullDialog);
			CommonDialogBase window = cm.pageManager.dataPageCharaListFullDialogWindow.window;
			Assert.True(NGUIHost.Tap(window.buttons[3].gameObject));
			RunUntil(() => !cm.isOpenCharaListFullDialog);

			sm.LoadScene(SceneList.SceneMission, TransitMode.Mission_PlayMode);
			RunUntil(() => cm.isOpenCharaListFullDialog);
			Assert.True(sm.isTransitMaskCollider);
			Assert.True(NGUIHost.Tap(window.buttons[3].gameObject));
			RunUntil(() => !cm.isOpenCharaListFullDialog);
			Assert.False(sm.isTransitMaskCollider);
			Assert.False(sm.isTransitBackButton);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
