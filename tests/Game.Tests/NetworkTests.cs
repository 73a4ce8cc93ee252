using System;
using System.Threading;
using Net;
using UnityEngine;
using Xunit;

// The game's NetworkManager against the server stand-in over loopback.
public class NetworkTests : IDisposable
{
	readonly GameServer.Server server = new GameServer.Server();
	readonly NetworkManager nm;
	readonly ExternalData ed;

	public NetworkTests()
	{
		EngineHost.Reset();
		server.Start(GameStart.FreePort());
		HttpConnect.serverUrl = server.Url;
		// As the program does: ProjectManager's Awake creates ExternalData, the boot scene loads the save.
		ProjectManager.Create();
		ed = SingleObject<ExternalData>.instance;
		ed.userInfo = new UserInfo().Load();
		nm = SingleObject<NetworkManager>.instance;
	}

	public void Dispose()
	{
		server.Stop();
		EngineHost.Reset();
	}

	// Makes the call and runs frames until its callback arrives.
	static CommonData Call(Action<Action<CommonData>> _call)
	{
		CommonData res = null;
		_call(r => res = r);
		for (int i = 0; i < 2000 && res == null; i++)
		{
			EngineHost.RunFrames(1);
			Thread.Sleep(2);
		}
		Assert.NotNull(res);
		return res;
	}

	[Fact]
	public void StartUpAndSummonsReachTheServerAndUpdateThePlayer()
	{
		CommonData start = Call(cb => nm.StartUp(cb));
		Assert.Equal((int)StatusCode.OK, start.status_code);
		Assert.Same(start, nm.startUpData);
		Assert.True(nm.startUpData.m_gasha_rare.ContainsKey("1"));
		Assert.True(nm.startUpData.chara_list_max_cap > 0);

		// The player's data as the server holds it, with 10 jewels.
		Assert.Equal((int)StatusCode.OK, Call(cb => nm.ModItem(2, 10, cb)).status_code);
		int units = ed.userInfo.playerData.u_chara.Count;

		GashaRareData rare = nm.startUpData.m_gasha_rare["1"];
		CommonData summon = Call(cb => nm.RareGasha(1, 1, 0, cb));
		Assert.True(NetworkManager.IsGashaResponseOk((StatusCode)summon.status_code));
		Assert.Equal(10u - rare.once_consume_num, ed.userInfo.playerData.u_status.jewel);
		Assert.Equal(units + 1, ed.userInfo.playerData.u_chara.Count);
		Assert.Equal(units + 1, new UserInfo().Load().playerData.u_chara.Count);

		// Ten at once costs more than the player has left.
		CommonData refused = Call(cb => nm.RareGasha(1, rare.continuity_count, 0, cb));
		Assert.Equal((int)StatusCode.Conflict, refused.status_code);
		Assert.False(NetworkManager.IsGashaResponseOk((StatusCode)refused.status_code));
		Assert.Equal(10u - rare.once_consume_num, ed.userInfo.playerData.u_status.jewel);
	}

	[Fact]
	public void UnreachableServerGivesTheNetworkErrorStatus()
	{
		HttpConnect.serverUrl = "http://127.0.0.1:" + GameStart.FreePort() + "/";
		CommonData res = Call(cb => nm.StartUp(cb));
		Assert.Equal((int)StatusCode.ServiceUnavailable, res.status_code);
		Assert.False(NetworkManager.IsStartUpConflictResponseOk((StatusCode)res.status_code));
		Assert.NotSame(res, nm.startUpData);
	}
}
