using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using DRATEREX.Town.Core;

public class StartChainTests
{
	private readonly List<string> loaded = new List<string>();

	public StartChainTests()
	{
		ItemScene.Reset();
		// The IAP module is static: the framework starts it anew in each test's world.
		typeof(DRATEREX.IAP.IAP).GetField("_iapInputProcessor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
		EngineHost.SceneLoaded += loaded.Add;
	}

	[Fact]
	public void StartsThroughTheStarterToTheTitleScreen()
	{
		SceneManager.LoadScene("TownGlobalStart");
		EngineHost.Advance(5f);

		Assert.Equal(new[] { "TownGlobalStart", "DPStarter", "start" }, loaded);
		Assert.True(Object.FindObjectOfType<StartScenePlayButton>().GetComponent<Collider2D>().enabled);
		Assert.Equal(new Vector3(0f, 2f, 0f), GameObject.Find("Logo").transform.position);
	}

	[Fact]
	public void PlayTapLoadsTheMainSceneThroughTheLoader()
	{
		bool completed = false;
		TownLoader.OnLoaderCompleted += () => completed = true;
		SceneManager.LoadScene("TownGlobalStart");
		EngineHost.Advance(5f);

		EngineHost.Tap(Scenes.PlayButton);
		EngineHost.Advance(3f);

		Assert.Equal("Street1", TownLoader.CurrentSceneName);
		Assert.True(completed);
	}

	[Fact]
	public void PortalStartLoadsTheTargetScene()
	{
		NativeAppLinker.SourceGameID = 2;
		NativeAppLinker.TargetSceneID = 10600;
		SceneManager.LoadScene("TownGlobalStart");
		EngineHost.Advance(5f);

		Assert.DoesNotContain("DPStarter", loaded);
		Assert.Equal("Park", TownLoader.CurrentSceneName);
	}
}
