using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartBootsThroughTheStartUpCallToTheHomeScreen()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			NetworkManager nm = SingleObject<NetworkManager>.instance;
			Assert.Equal((int)StatusCode.OK, nm.startUpData.status_code);
			Assert.True(SceneManager.isInitializeCommon);
			HomeManager home = Object.FindObjectOfType<HomeManager>();
			Assert.NotNull(home);
			Assert.True(home.isReady);
			Assert.Equal(SceneList.SceneHome.ToString(), SingleObject<SceneManager>.instance.nowScene.scene);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}
