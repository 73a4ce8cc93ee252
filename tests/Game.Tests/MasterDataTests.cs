using System.Linq;
using UnityEngine;
using Xunit;

// The master data and language texts, handed to their loaders by the boot before the home.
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
			// The masters' own texts resolve: the units' names, the skills', field, buddy and connect skill's
			// names and texts, the range's name, the stages' and missions' names, the units' second names, the headers and the present box's error window;
			// a skill's explanation is its own text.
			Unit unit = ed.GetUnit(1001);
			ConnectSkill connect = ed.GetConnectSkillData(unit.connectSkills[0]);
			PassiveSkill field = ed.GetFieldSkills(unit.fieldSkillId), buddy = ed.GetBuddySkill(unit.buddySkillId);
			string[] ids = { connect.nameLangId, connect.effectLangId, connect.stateExplantionLangId, connect.battleEffectLangId, field.nameLangId, field.explanationLangId, buddy.nameLangId, buddy.explanationLangId, ed.GetCircleData(unit.circleNormalId).langId, "system_426", "system_557", "system_558", "common_name_256", "common_name_55", "common_name_5",
				"ui_present_0009", "system_272", "system_277", "system_719", "common_name_561", "common_name_147", "common_name_149", "common_name_377", "common_name_508", "system_401", "common_name_383", "common_name_529", "common_name_496", "common_name_6", "common_name_286", "common_name_40", "common_name_458", "common_name_49", "common_name_752", "system_866", "common_name_146" };
			Assert.DoesNotContain(ids.Concat(new uint[] { 1001, 1002, 1003, 1004, 1005 }.Select(id => ed.GetUnit(id).langId)).Concat(new uint[] { 1, 2, 101, 102 }.Select(id => ed.GetSkill(id).langNameID))
				.Concat(new[] { 1000, 2, 3, 4 }.Select(id => ed.GetStageData(id).langStageNameId)).Concat(new uint[] { 100001, 100002 }.Select(id => ed.GetMissionInfo(id).langMissionTitleId)).Concat(new uint[] { 1001, 1002, 1003, 1004, 1005 }.Select(id => ed.GetUnit(id).langId2)), id => ed.GetLanguageData(id) == id);
			Assert.All(new uint[] { 1, 2, 101, 102 }, id => Assert.NotEmpty(ed.GetSkillInfoText(id)));
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
