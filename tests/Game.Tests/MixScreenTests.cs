using System.Collections.Generic;
using System.Linq;
using Net;
using UnityEngine;
using Xunit;
using static Frames;

// Fusion from the unit menu: the base unit takes two material units (one of its own kind), through the
// ability and rare warnings, to the fusion result.
public class MixScreenTests
{
	[Fact]
	public void FusionLevelsTheBaseUpForItsCostAndTheMaterialsAreGone()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			ExternalData ed = SingleObject<ExternalData>.instance;
			SceneManager sm = SingleObject<SceneManager>.instance;
			// Past the tutorial, with a level-2 unit 1002 and a unit 1001 (the debug page's add unit).
			Call(cb => nm.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
			Call(cb => nm.AddChara(new Dictionary<string, EventInfoData> {
				{ "1", new EventInfoData { chara_id = 1002, chara_level = 2, num = 1 } },
				{ "2", new EventInfoData { chara_id = 1001, num = 1 } } }, cb));
			List<CharaData> charas = ed.userInfo.playerData.u_chara.Values.OrderBy(c => c.chara_no).ToList();
			// The base holds its one ability already (the debug page's unit change).
			charas[0].ability_count = 1;
			Call(cb => nm.ModChara(new Dictionary<string, CharaData> { { "1", charas[0] } }, cb));

			// Home -> unit menu -> its fusion row, which opens the unit list's base selection.
			sm.LoadScene(SceneList.SceneUnitMenu, TransitMode.UnitMenu_Top);
			UnitMenuPageManager umpm = null;
			RunUntil(() => (umpm = Object.FindObjectOfType<UnitMenuPageManager>()) != null && umpm.isReady);
			InfiniteScrollUnitMenuListItem row = null;
			RunUntil(() => (row = umpm.dataPageUnitMenu.list.GetComponentsInChildren<InfiniteScrollUnitMenuListItem>(true)
				.FirstOrDefault(r => r.itemData != null && ((InfiniteScrollUnitMenuListItem.UnitMenu)r.itemData).menuData.menuId == 1)) != null);
			RunUntil(() => UICamera.FirstEnabled() != null);
			Assert.True(NGUIHost.Tap(row.gameObject));
			RunUntil(() => sm.nowScene.scene == SceneList.SceneUnit.ToString() && !sm.isTransiting);

			// The unit list's part (its scene is not here): unit 1001 of the boot as the base, the two
			// new units as materials, then the fusion screen; the scene holds its ten material slots.
			ed.SetSelectCharaData(charas[0]);
			ed.AddSelectCharaData(charas[1].chara_id, 0, charas[1].chara_no, 1);
			ed.AddSelectCharaData(charas[2].chara_id, 0, charas[2].chara_no, 2);
			sm.LoadScene(SceneList.SceneMix, TransitMode.Mix_Top);
			MixPageManager mpm = null;
			RunUntil(() => (mpm = Object.FindObjectOfType<MixPageManager>()) != null);
			MixMaterialBoard board = mpm.dataPageMixTop.mixMaterialBoard;
			for (int i = 0; i < 10; i++) { board.materialParentList.Add(new GameObject("Slot" + i).transform); }
			RunUntil(() => mpm.isReady);

			// Cost: base level 1 x 100 coin x 2 materials; experience: 150 (1002 at level 2) + 100 (1001 at 1).
			Assert.Equal("200", board.PriceLabel.text);
			Assert.Equal("250", board.ExpLabel.text);
			Assert.Equal("Lv2", board.materialList[0].sortValueLabel.text);
			Assert.True(board.ButtonCollider.enabled);

			// A material of the base's kind warns of its ability, rare-3 materials warn too: yes to both.
			uint coin = ed.getPlayerCoin;
			mpm.OnClickMixStartButton();
			CommonPageManager cpm = SingleObject<CommonManager>.instance.pageManager;
			RunUntil(() => cpm.transitMode == TransitMode.Common_DialogWindow);
			Assert.Equal(ed.GetLanguageData("system_726"), cpm.dataPageDialogWindow.bodyText);
			Assert.True(NGUIHost.Tap(cpm.dataPageDialogWindow.window.buttons[0].gameObject));
			RunUntil(() => cpm.transitMode == TransitMode.Common_MixRareConfirm);
			Assert.Equal(2, cpm.dataPageMixRareConfirm.grid.transform.childCount);
			Assert.True(NGUIHost.Tap(cpm.dataPageMixRareConfirm.window.buttons[0].gameObject));

			// The fusion result: level 1 to 3 (100 + 150 of the 250), a skill level from the same kind,
			// the cost paid and both materials gone, as the server records it.
			RunUntil(() => sm.nowScene.scene == SceneList.SceneUnitDetail.ToString() && !sm.isTransiting);
			Assert.Equal(TransitMode.UnitDetail_Mix_UXView, (TransitMode)(int)ed.transitParam.to);
			Assert.Equal(2u, ed.mixResultData.GetLevelDiff());
			Call(cb => nm.Player(cb));
			CharaData fused = Assert.Single(ed.userInfo.playerData.u_chara.Values);
			Assert.Equal(charas[0].chara_no, fused.chara_no);
			Assert.Equal(3u, fused.chara_level);
			Assert.Equal(0u, fused.chara_exp);
			Assert.Equal(2u, fused.skill_level);
			Assert.Equal(coin - 200, ed.getPlayerCoin);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
