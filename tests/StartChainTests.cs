using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using DRATEREX.Town.Core;

public class StartChainTests : System.IDisposable
{
	private readonly List<string> loaded = new List<string>();
	private readonly System.IO.TextWriter console = System.Console.Out;
	private readonly System.IO.StringWriter log = new System.IO.StringWriter();

	public StartChainTests()
	{
		ItemScene.Reset();
		// The IAP module is static: the framework starts it anew in each test's world.
		typeof(DRATEREX.IAP.IAP).GetField("_iapInputProcessor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
		EngineHost.SceneLoaded += loaded.Add;
		System.Console.SetOut(log);
	}

	public void Dispose()
	{
		System.Console.SetOut(console);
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
	public void PlayTapLoadsTheMainSceneThroughTheLoaderAndTheHomeButtonLeadsBack()
	{
		bool completed = false;
		TownLoader.OnLoaderCompleted += () => completed = true;
		SceneManager.LoadScene("TownGlobalStart");
		EngineHost.Advance(5f);

		EngineHost.Tap(Scenes.PlayButton);
		EngineHost.Advance(3f);

		Assert.Equal("Street1", TownLoader.CurrentSceneName);
		Assert.True(completed);
		Assert.DoesNotContain("No LocalSceneManager", log.ToString());

		EngineHost.Drag(new Vector2(1500f, 200f), new Vector2(300f, 200f));
		EngineHost.Advance(1f);
		Assert.NotEqual(0f, Camera.main.transform.position.x);
		EngineHost.Tap(Scenes.HomeButton);
		EngineHost.Advance(0.3f);
		Assert.NotEqual(0f, GameObject.Find("Icon").transform.localEulerAngles.z);
		Assert.Equal("Street1", TownLoader.CurrentSceneName);
		EngineHost.Tap(Scenes.HomeButton);
		EngineHost.Advance(3f);
		Assert.Equal("start", TownLoader.CurrentSceneName);

		EngineHost.Tap(Scenes.PlayButton);
		EngineHost.Advance(3f);
		Assert.Equal("Street1", TownLoader.CurrentSceneName);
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
