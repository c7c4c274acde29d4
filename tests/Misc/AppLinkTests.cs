/*
 * A constructor and Dispose pair protects shared static state. The constructor resets the native
 * linker's permission, installed apps and last opened link, registers an empty start scene,
 * records every scene load and sends console output to a log, where the popup text is checked.
 * Dispose puts the console back and removes the handler, so later tests don't write into this log
 * or this list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DPParentsLock;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using ZenvoRix;
using ZenvoRix.NativePopup;

// The app's ties to the device: the storage permission check of the first scene, the store link
// and the parents lock before a store page opens.
public class AppLinkTests : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();
	readonly List<string> loaded = new List<string>();

	public AppLinkTests()
	{
		ItemScene.Reset();
		NativeAppLinker.StoragePermissionGranted = true;
		NativeAppLinker.InstalledApps.Clear();
		NativeAppLinker.LastOpened = null;
		EngineHost.RegisterScene("TownGlobalStart", () => { });
		EngineHost.SceneLoaded += loaded.Add;
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		EngineHost.SceneLoaded -= loaded.Add;
	}

	// Taps an answer on the parents lock's screen: the right one, as a grown-up works out the sum
	// it shows, or a wrong one.
	internal static void TapParentsLockAnswer(bool right)
	{
		// The question's text is split on spaces. The first and third words are the factors, so "3
		// x 4" gives the answer "12".
		string[] sum = UnityEngine.Object.FindObjectsOfType<Text>().Single(t => t.name == "Question").text.Split(' ');
		string answer = (int.Parse(sum[0]) * int.Parse(sum[2])).ToString();
		// This picks the first answer button whose label equals the product when right is true, or
		// differs from it when right is false.
		Button button = UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name.StartsWith("Answer") && (b.GetComponentInChildren<Text>().text == answer) == right);
		Vector3[] corners = new Vector3[4];
		((RectTransform)button.transform).GetWorldCorners(corners);
		// Corners 0 and 2 are opposite corners of the button, so their midpoint is its centre. Two
		// steps let the tap be handled.
		EngineHost.Tap((corners[0] + corners[2]) / 2f);
		EngineHost.Step(2);
	}

	// The first scene: the permission check with its localized texts.
	static void PermissionScene()
	{
		AndroidPermissionLocalizedText texts = ScriptableObject.CreateInstance<AndroidPermissionLocalizedText>()
			.Set("texts", new[] { new AndroidPermissionText { Title = "Storage", Content = "[App Name] keeps your town on the device.", Instruction = "Allow it next.", Confirm = "OK" } });
		// The object stays inactive while the component is added and its texts are set. The
		// component's Awake and OnEnable therefore run only on activation, when the texts are
		// already in place.
		GameObject go = new GameObject("CheckWritePermission");
		go.SetActive(false);
		go.AddComponent<CheckWritePermissionAndroid>().Set("androidPermissionLocalizedText", texts);
		go.SetActive(true);
		EngineHost.Step();
	}

	[Fact]
	public void WithThePermissionTheGameStarts()
	{
		PermissionScene();

		Assert.Equal(new[] { "TownGlobalStart" }, loaded);
		Assert.False(DPPopup.IsShowing);
	}

	[Fact]
	public void WithoutThePermissionTheLocalizedPopupAsksThenTheGameStarts()
	{
		NativeAppLinker.StoragePermissionGranted = false;
		PermissionScene();

		Assert.Empty(loaded);
		// The popup shows the title, the content with "[App Name]" replaced by "Town Street", the
		// instruction and the confirm label. It appears before any scene has loaded.
		Assert.Contains("[popup] Storage: Town Street keeps your town on the device.\nAllow it next. [OK]", log.ToString());

		// Answering yes grants the permission, and the next step loads the start scene.
		DPPopup.OnPopupClosed(MNDialogResult.YES);
		EngineHost.Step();

		Assert.True(NativeAppLinker.StoragePermissionGranted);
		Assert.Equal(new[] { "TownGlobalStart" }, loaded);
	}

	[Fact]
	public void StoreLinkOpensTheInstalledApp()
	{
		// The installed name is in lower case, while the link's game is "com.Town.Mall". The link
		// still finds the app and opens it by its installed name, with no parents lock.
		NativeAppLinker.InstalledApps.Add("com.town.mall");
		StoreLink link = SceneKit.Add<StoreLink>("MallLink").Set("id", "id1001").Set("game", "com.Town.Mall");

		link.GoToLink();

		Assert.Equal("com.town.mall", NativeAppLinker.LastOpened);
		Assert.False(DPParentsLockManager.IsActiveAndVisible);
	}

	[Fact]
	public void StoreLinkOpensTheStorePageOnlyAfterTheRightParentsLockAnswer()
	{
		// An EventSystem is needed for the tap to reach the lock's UI buttons.
		SceneKit.Add<EventSystem>("EventSystem");
		StoreLink link = SceneKit.Add<StoreLink>("MallLink").Set("id", "id1001").Set("game", "com.Town.Mall");

		link.GoToLink();
		Assert.True(DPParentsLockManager.IsActiveAndVisible);
		// A wrong answer closes the lock and opens nothing.
		TapParentsLockAnswer(false);

		Assert.False(DPParentsLockManager.IsActiveAndVisible);
		Assert.Null(NativeAppLinker.LastOpened);

		// After a right answer the store page opens as "store:" followed by the link's id.
		link.GoToLink();
		TapParentsLockAnswer(true);

		Assert.Equal("store:id1001", NativeAppLinker.LastOpened);
	}
}
