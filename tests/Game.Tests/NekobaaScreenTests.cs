using System.Linq;
using UnityEngine;
using Xunit;
using static Frames;

// The Nekobaa shop from the program's start: its point balance and item list, an item bought with
// points through its confirm, the balance and the unit the server records.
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
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
