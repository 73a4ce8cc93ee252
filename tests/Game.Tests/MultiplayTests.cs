using System;
using ExitGames.Client.MultiplayCode;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

// League friend battle: the host makes the room of a password through the game's MultiplayManager,
// a second manager in the same run is the guest.
public class MultiplayTests : IDisposable
{
	const string Lobby = "_FB1234567";
	const string Password = "1234567";

	readonly MultiplayManager host;
	readonly MultiplayManager guest;

	public MultiplayTests()
	{
		EngineHost.Reset();
		RoomService.Reset();
		SingleObject<MultiplayManager>.SetInstance();
		host = SingleObject<MultiplayManager>.instance;
		guest = new GameObject("Guest").AddComponent<MultiplayManager>();
		host.ConnectLeague(Lobby, Password, true);
		EngineHost.RunFrames(3);
	}

	public void Dispose()
	{
		EngineHost.Reset();
		RoomService.Reset();
	}

	[Fact]
	public void GuestJoinsHostsRoomAndSyncKeysPassBothWays()
	{
		guest.ConnectLeague(Lobby, Password, false);
		EngineHost.RunFrames(3);

		Assert.Equal(MultiplayPlayer.ActionStateCode.Entered, guest.CurrentPlayerState);
		Assert.True(host.IsHost);
		Assert.False(guest.IsHost);
		Assert.Equal(2, host.PlayerCountInRoom);
		Assert.Equal(host.randomSeed, guest.randomSeed);
		// The room is full: the host tells everyone "Rph"; the guest answers "Rpr" as LeaguePageManager does.
		Assert.Equal("Rph", guest.LocalPlayer.SyncKey);
		guest.Client.SetRequestSyncSingle("Rpr");
		EngineHost.RunFrames(1);
		Assert.Equal("Rpr", host.LocalPlayer.SyncKey);
	}

	[Fact]
	public void WrongPasswordLeavesGuestInLobby()
	{
		guest.ConnectLeague(Lobby, "7654321", false);
		EngineHost.RunFrames(3);

		Assert.Equal(MultiplayPlayer.ActionStateCode.InLobby, guest.CurrentPlayerState);
		Assert.Null(guest.CurrentRoom);
		Assert.Equal(1, host.PlayerCountInRoom);
	}

	[Fact]
	public void HostLeavingDeletesTheRoomForTheGuest()
	{
		guest.ConnectLeague(Lobby, Password, false);
		EngineHost.RunFrames(3);
		host.ConnectStop();
		EngineHost.RunFrames(1);

		Assert.Equal(MultiplayClient.LeaveCause.Deleted, guest.LastLeaveCause);
		Assert.Null(guest.CurrentRoom);
		Assert.Equal(MultiplayPlayer.ActionStateCode.InLobby, guest.CurrentPlayerState);
	}
}
