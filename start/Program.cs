// The program's start: does the part the Unity player does, and no more. It registers the root
// component of each scene whose manager is in src/, starts the game's server stand-in on a loopback
// port and points the game's server setting at it, loads the player's first scene and runs frames.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public static class GameStart
{
	/// <summary>Each scene of SceneList whose manager is in src/, with that manager's class.</summary>
	static readonly string[,] sceneRoots = {
		{ "SceneAchievements", "AchievementsPageManager" },
		{ "SceneArena", "ArenaPageManager" },
		{ "SceneBattle", "GameManager" },
		{ "SceneBattleResult", "BattleResultPageManager" },
		{ "SceneBoot", "BootPageManager" },
		{ "SceneDebugAPI", "DebugAPIPageManager" },
		{ "SceneFriend", "FriendPageManager" },
		{ "SceneGacha", "GashaPageManager" },
		{ "SceneGachaResult", "GashaResultPageManager" },
		{ "SceneGashaView", "GashaViewPageManager" },
		{ "SceneHome", "HomeManager" },
		{ "SceneLeague", "LeaguePageManager" },
		{ "SceneLeagueResult", "LeagueResultPageManager" },
		{ "SceneMix", "MixPageManager" },
		{ "SceneNekobaa", "NekobaaPageManager" },
		{ "ScenePresentBox", "PresentBoxPageManager" },
		{ "SceneUnitMenu", "UnitMenuPageManager" },
	};

	public static GameServer.Server server;

	/// <summary>Registers the scenes, starts the server stand-in and the game, and runs the frames.</summary>
	public static void Boot(int frames)
	{
		// The player's first scene (build index 0) holds the resident scene manager.
		EngineHost.RegisterScene(SceneList.SceneLauncher.ToString(), typeof(SceneManager));
		for (int i = 0; i < sceneRoots.GetLength(0); i++)
		{
			Type root = typeof(ProjectManager).Assembly.GetType(sceneRoots[i, 1]);
			if (root != null) { EngineHost.RegisterScene(sceneRoots[i, 0], root); }
		}

		server = new GameServer.Server();
		server.Start(FreePort());
		HttpConnect.serverUrl = server.Url;
		Debug.Log("[Start] server stand-in at " + server.Url);

		// The game is a phone app: the player runs on a phone.
		Application.SetPlatform(RuntimePlatform.Android);

		// The first scene's resident scene manager (which brings up ProjectManager) stays in the active
		// scene; it loads the boot scene on top, whose manager brings up the rest.
		UnityEngine.SceneManagement.SceneManager.LoadScene(SceneList.SceneLauncher.ToString());
		SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
		Run(frames);
	}

	/// <summary>Runs frames, giving the loopback server a moment between them as real frames would.</summary>
	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.RunFrames(1);
			Thread.Sleep(1);
		}
	}

	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static void Main(string[] args)
	{
		Boot(args.Length > 0 ? int.Parse(args[0]) : 600);
		server.Stop();
	}
}
