using UnityEngine;
using Xunit;

// Issue 17: the master data and language texts, handed to their loaders by the boot before the home.
public class MasterDataTests
{
	[Fact]
	public void BootLoadsTheMastersAndTextsBeforeTheHome()
	{
		EngineHost.Reset();
		try
		{
			GameStart.Boot(600);
			ExternalData ed = SingleObject<ExternalData>.instance;
			Assert.NotNull(Object.FindObjectOfType<HomeManager>());
			// The unit master gives the player's unit its level max (the stand-in unit has 1).
			Assert.Equal(10u, ed.GetUnit(1001).GetMaxLevel());
			Assert.Equal(15u, ed.GetUnit(1001).GetMaxLevel(1));
			// The field skill sheet is read through its tab-separated importer, with its circle.
			Assert.Equal(1u, ed.GetFieldSkills(ed.GetUnit(1001).fieldSkillId).circleId);
			Assert.NotNull(ed.GetCircleData(1));
			Assert.Equal(new uint[] { 1 }, ed.GetMissionInfo(100001).mapList.ToArray());
			Assert.Equal("OK", ed.GetLanguageData("common_name_372"));
			Assert.Equal("現在アクセスが混み合っており、サーバーに回線が接続できませんでした。\n時間を空けて、再度ゲームを起動してください。", ed.GetLanguageData("system_491"));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
