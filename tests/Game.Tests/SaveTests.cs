/*
 * Writes a UserInfo with Save, then checks it through a new instance's Load: values round-trip, a
 * slot's profile stays in its slot, and an unreadable stored string gives a default profile that
 * is saved over it.
 */
using Net;
using UnityEngine;
using Xunit;

// The player's save, UserInfo through GameStateXML's RJ128 encryption and PlayerPrefs.
public class SaveTests
{
	/// <summary>
	/// The default slot's PlayerPrefs key; the tests read and overwrite the saved string under it.
	/// </summary>
	static string SaveKey { get { return UserInfo.ConvertSh256Hex("UserInfo", 0); } }

	[Fact]
	public void SavedUserInfoLoadsBackWithTheSameValues()
	{
		EngineHost.Reset();
		UserInfo user = new UserInfo().Load();
		user.playerId = 123456789;
		user.bgm = 0.25f;
		user.birthDay = "2000-02-29";
		user.AddNewChara(new CharaData { chara_no = 42 });
		user.playerData.u_status = new PlayerStatusData { jewel = 77 };
		user.towerTeams[1].member1CharaNo = 42;
		user.Save();
		user.SaveUserSystemData("client-key", 0);

		string stored = PlayerPrefs.GetString(SaveKey, string.Empty);
		// A plain value absent from the stored string shows the save is not kept as readable text.
		Assert.DoesNotContain("2000-02-29", stored);

		UserInfo loaded = new UserInfo().Load();
		Assert.Equal(123456789ul, loaded.playerId);
		Assert.Equal(0.25f, loaded.bgm);
		Assert.Equal("2000-02-29", loaded.birthDay);
		Assert.Equal(new ulong[] { 42 }, loaded.newCharas);
		Assert.Equal(77u, loaded.playerData.u_status.jewel);
		Assert.Equal(3, loaded.towerTeams.Count);
		Assert.Equal(42ul, loaded.towerTeams[1].member1CharaNo);
		Assert.Equal("client-key", loaded.ckey);
	}

	// A profile loaded from another slot (a fresh one, as its slot is empty) is saved back to that slot.
	[Fact]
	public void AProfileLoadedFromASlotIsSavedToThatSlot()
	{
		EngineHost.Reset();
		UserInfo user = new UserInfo().Load(2);
		user.playerId = 42;
		user.Save();

		// Slot 0's key stays empty, so the save went to slot 2 alone.
		Assert.Equal(string.Empty, PlayerPrefs.GetString(SaveKey, string.Empty));
		Assert.Equal(42ul, new UserInfo().Load(2).playerId);
	}

	[Fact]
	public void CorruptedSaveIsReplacedByAFreshProfile()
	{
		EngineHost.Reset();
		UserInfo user = new UserInfo().Load();
		user.playerId = 99;
		user.Save();
		PlayerPrefs.SetString(SaveKey, "not a save");

		UserInfo loaded = new UserInfo().Load();
		// Default values mark a fresh profile, and the load has written it back over the bad
		// string.
		Assert.Equal(0ul, loaded.playerId);
		Assert.Equal(1.0f, loaded.bgm);
		Assert.NotEqual("not a save", PlayerPrefs.GetString(SaveKey, string.Empty));
	}
}
