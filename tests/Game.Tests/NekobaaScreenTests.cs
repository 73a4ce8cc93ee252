using System.Linq;
using UnityEngine;
using Xunit;
using static Frames;

// The Nekobaa shop from the program's start: its point balance and item list, an item bought with
// points through its confirm, the balance and the unit the server records; its tabs, each coin's
// own page, confirm and list.
public class NekobaaScreenTests
{
	// Stands for the scene's two content slots (NekobaaPageManager.dataPageNekobaaShopContents), an
	// empty array here: each slot's contents prefab has the point panels of the three tabs.
	public class ShopContentSlots : MonoBehaviour
	{
		void Awake()
		{
			NekobaaPageManager nbpm = Object.FindObjectOfType<NekobaaPageManager>();
			nbpm.dataPageNekobaaShopContents = Enumerable.Range(0, 2).Select(k =>
			{
				GameObject prefab = new GameObject("Contents" + k);
				prefab.AddComponent<NekobaaShopContents>().pointInfos = Enumerable.Range(0, 3).Select(i =>
				{
					GameObject point = new GameObject("Point" + i);
					point.transform.parent = prefab.transform;
					return point.AddComponent<NekobaaPointInfo>();
				}).ToArray();
				Transform parent = new GameObject("ContentsParent" + k).transform;
				parent.parent = nbpm.transform;
				return new NekobaaPageManager.DataPageNekobaaShopContents { contentsPrefab = prefab, contentsParent = parent };
			}).ToArray();
		}
	}

	[Fact]
	public void NekobaaShopListsItemsAndBuysOneWithPoints()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			CommonManager cm = SingleObject<CommonManager>.instance;
			// The player past the tutorial with 10 Nekobaa points (the debug page's item change).
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			Call(cb => nm.ModItem((uint)GameConfig.PresentItemType.Gem, 10, cb));
			Call(cb => nm.ModItem((uint)GameConfig.PresentItemType.Gem_Rare, 3, cb));
			Call(cb => nm.ModItem((uint)GameConfig.PresentItemType.Gem_Special, 3, cb));

			// The shop's Nekobaa button (the shop's scene is not here) moves to its top.
			EngineHost.RegisterScene(SceneList.SceneNekobaa.ToString(), typeof(NekobaaPageManager), typeof(ShopContentSlots));
			SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneNekobaa, TransitMode.Shop_NekobaaTop);
			NekobaaPageManager nbpm = null;
			RunUntil(() => (nbpm = Object.FindObjectOfType<NekobaaPageManager>()) != null && nbpm.isReady);
			NekobaaShopContents contents = nbpm.dataNowNekobaaContents.pageContents;
			NekobaaListItem[] rows = null;
			RunUntil(() => (rows = contents.GetComponentsInChildren<NekobaaListItem>(true)).Length == 2);
			Assert.Equal("10", contents.activeInfoObject.pointLabel.text);
			Assert.Equal(new[] { "3", "2" }, rows.Select(r => r.priceLabel.text).ToArray());

			// The second item's buy button opens its confirm with its price and the balance; OK buys it.
			int units = ed.userInfo.playerData.u_chara.Count;
			rows[1].OnClickBuy();
			RunUntil(() => nbpm.transitMode == TransitMode.Shop_NekobaaBuyConfirm);
			Assert.Equal("2", nbpm.dataPageNekobaaBuyConfirm.needPoint.text);
			Assert.Equal("10", nbpm.dataPageNekobaaBuyConfirm.playerPoint.text);
			nbpm.OnClickBuyConfirmOk();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.Equal(ed.GetLanguageData("system_672"), cm.pageManager.dataPageConfirmDialogWindow.bodyText);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => contents.activeInfoObject.pointLabel.text == "8");
			Assert.Equal(TransitMode.Shop_NekobaaTop, nbpm.transitMode);

			// The server's record (the player's data fetched again): the points paid, the unit and the
			// item's bought count.
			Call(cb => nm.Player(cb));
			Assert.Equal(8u, ed.getPlayerConsumePointMaxCap(GameConfig.PresentItemType.Gem));
			Assert.Equal(units + 1, ed.userInfo.playerData.u_chara.Count);
			Assert.Contains(ed.userInfo.playerData.u_chara.Values, c => c.chara_id == 1004);
			Assert.Equal(1u, ed.userInfo.playerData.u_jewel_shop["2"].get_count);

			// The tabs name their coins. The trial coin tab's tap selects it and clears its mark; its
			// item is bought through the trial confirm, which returns to the trial page.
			NekobaaTabButton[] tabs = nbpm.dataPageNekobaaHeader.tabButtons.ToArray();
			Assert.Equal(new[] { "ネコばあポイント", "トライアルコイン", "リーグコイン" }, tabs.Select(t => t.buttonSetting.label.text).ToArray());
			Assert.True(NGUIHost.Tap(tabs[1].gameObject));
			RunUntil(() => nbpm.transitMode == TransitMode.Shop_TrialCoinTop && !nbpm.isUpdatingList);
			Assert.Equal(new[] { CommonButtonSetting.ButtonType.MENU_OFF, CommonButtonSetting.ButtonType.MENU_ON, CommonButtonSetting.ButtonType.MENU_OFF }, tabs.Select(t => t.buttonSetting.buttonType).ToArray());
			Assert.False(tabs[1].badgeObject.activeSelf);
			contents = nbpm.dataNowNekobaaContents.pageContents;
			rows = contents.GetComponentsInChildren<NekobaaListItem>(true).Where(r => r.gameObject.activeInHierarchy).ToArray();
			Assert.Equal(new[] { "2" }, rows.Select(r => r.priceLabel.text).ToArray());
			rows[0].OnClickBuy();
			RunUntil(() => nbpm.transitMode == TransitMode.Shop_TrialCoinBuyConfirm);
			nbpm.OnClickBuyConfirmOk();
			RunUntil(() => cm.pageManager.transitMode == TransitMode.Common_ConfirmDialogWindow);
			Assert.True(NGUIHost.Tap(cm.pageManager.dataPageConfirmDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => contents.activeInfoObject.pointLabel.text == "1");
			Assert.Equal(TransitMode.Shop_TrialCoinTop, nbpm.transitMode);

			// The league coin tab then shows its own list and points.
			Assert.True(NGUIHost.Tap(tabs[2].gameObject));
			RunUntil(() => nbpm.transitMode == TransitMode.Shop_LeagueCoinTop && !nbpm.isUpdatingList);
			contents = nbpm.dataNowNekobaaContents.pageContents;
			Assert.Equal("3", contents.activeInfoObject.pointLabel.text);
			Assert.Equal(new[] { "3" }, contents.GetComponentsInChildren<NekobaaListItem>(true).Where(r => r.gameObject.activeInHierarchy).Select(r => r.priceLabel.text).ToArray());
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
