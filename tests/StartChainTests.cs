/*
 * Runs the real start chain from TownGlobalStart on the registered scenes with a new IAP module.
 * It records each loaded scene name through EngineHost.SceneLoaded and sends console output to a
 * StringWriter, so tests can assert that certain messages never appear. Dispose puts the original
 * console writer back. The tests cover the normal start, the play and home loop, a start with a
 * portal target, and the store's product list and prices.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using DRATEREX.Town.Core;
using DRATEREX.Base.IAP;
using DRATEREX.IAP.Overlay.Unity;
using UnityEngine.UI;

public class StartChainTests : System.IDisposable
{
	/// <summary>
	/// Scene names in load order, filled by the SceneLoaded handler added in the constructor.
	/// </summary>
	private readonly List<string> loaded = new List<string>();
	private readonly System.IO.TextWriter console = System.Console.Out;
	private readonly System.IO.StringWriter log = new System.IO.StringWriter();

	public StartChainTests()
	{
		ItemScene.Reset();
		IAPTestWorld.NewModule();
		Scenes.Register();
		// The handler is added for each test instance, so the list only holds the loads of the
		// current test.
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

		// A normal start passes through DPStarter before reaching the title scene.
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

		// A horizontal drag across the screen pans the camera away from x = 0.
		EngineHost.Drag(new Vector2(1500f, 200f), new Vector2(300f, 200f));
		EngineHost.Advance(1f);
		Assert.NotEqual(0f, Camera.main.transform.position.x);
		// The first home tap only tilts the icon and stays in Street1. The second tap goes back to
		// "start".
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
		// With a source game id and a target scene id set, the start skips DPStarter and ends in
		// the target scene.
		NativeAppLinker.SourceGameID = 2;
		NativeAppLinker.TargetSceneID = 10600;
		SceneManager.LoadScene("TownGlobalStart");
		// The framework does not wait for promotions already loaded.
		EngineHost.Advance(1.5f);
		Assert.Contains("Park", loaded);
		EngineHost.Advance(3.5f);

		Assert.DoesNotContain("DPStarter", loaded);
		Assert.Equal("Park", TownLoader.CurrentSceneName);
	}

	[Fact]
	public void TheProgramsStartSetsTheStoreUpOnTheShippedDataAndTheCartShowsTheGamesProductsAtTheStoresPrices()
	{
		SceneManager.LoadScene("TownGlobalStart");
		EngineHost.Advance(8f);
		EngineHost.Tap(new Vector2(120f, 960f));
		EngineHost.Advance(2f);

		Assert.True(DPIAPModuleProxy.IsStoreSetUp);
		Assert.DoesNotContain("Will retry", log.ToString());
		UIItem[] items = Object.FindObjectOfType<UnityUIStorage>().transform
			.Find("StoreLandscape/ScrollingCanvas/ScrollView/Content/Items").GetComponentsInChildren<UIItem>();
		// The IDs are stripped of their shared prefix and sorted by ordinal order, so the assert
		// does not depend on the order of the list in the UI.
		Assert.Equal(new[] { "bundle01", "bundle02", "bundle03", "park", "police_station", "restaurant", "school", "school_and_police_pack", "supermarket" },
			items.Select(i => i.ID.Replace("com.town.street.", "")).OrderBy(id => id, System.StringComparer.Ordinal));
		// Every product's buy label must show the same price.
		Assert.All(items, i => Assert.Equal("$0.99", i.transform.Find("BuyButton/Label").GetComponent<Text>().text));
	}
}
