/*
 * Tests for the start screen's framework parts: the update check, cross-promotion and the sound
 * and music switches. NewWorld resets the scene, the purchase module, the registered scenes and
 * the last opened link. StartScreen loads the start scene and lets five seconds pass. UpdateNow
 * writes remote settings with a newer live version before loading, so the update dialog shows, and
 * answering yes brings up the parents lock.
 */
using System.IO;
using System.Linq;
using DPParentsLock;
using DRATEREX.Base.GameSettings;
using DRATEREX.CPDeluxe;
using DRATEREX.CrossPromotion;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenvoRix;
using ZenvoRix.NativePopup;

// What the framework adds around the start screen: the update check, cross-promotion and the
// settings module.
public class StartScreenTests
{
	public StartScreenTests()
	{
		NewWorld();
	}

	// The app starts anew.
	static void NewWorld()
	{
		ItemScene.Reset();
		IAPTestWorld.NewModule();
		Scenes.Register();
		NativeAppLinker.LastOpened = null;
	}

	static void StartScreen()
	{
		SceneManager.LoadScene("TownGlobalStart");
		EngineHost.Advance(5f);
	}

	// The start screen with a newer live version: the update dialog's "Update now" shows the parents lock.
	static void UpdateNow()
	{
		// The remote settings file must exist before the start screen loads, because the live
		// version is checked as it starts.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "remote-settings.json"),
			"{ \"LiveVersion_Google_Street\": \"1.1\", \"StoreLink_Google_Street\": \"com.town.street\" }");
		StartScreen();

		Assert.True(DPPopup.IsShowing);
		DPPopup.OnPopupClosed(MNDialogResult.YES);
		Assert.True(DPParentsLockManager.IsActiveAndVisible);
	}

	[Fact]
	public void NewerLiveVersionOffersTheUpdateAndOnlyTheRightParentsLockAnswerOpensTheStore()
	{
		UpdateNow();
		AppLinkTests.TapParentsLockAnswer(false);

		Assert.False(DPParentsLockManager.IsActiveAndVisible);
		Assert.Null(NativeAppLinker.LastOpened);

		// The world is rebuilt and the dialog brought up again, because the wrong answer has
		// already closed the lock.
		NewWorld();
		UpdateNow();
		AppLinkTests.TapParentsLockAnswer(true);

		Assert.False(DPParentsLockManager.IsActiveAndVisible);
		// The right answer opens the store page of the link from the remote settings. The play
		// button then still leads to Street1.
		Assert.Equal("store:com.town.street", NativeAppLinker.LastOpened);
		EngineHost.Tap(Scenes.PlayButton);
		EngineHost.Advance(3f);
		Assert.Equal("Street1", TownLoader.CurrentSceneName);
	}

	[Fact]
	public void CrossPromotionComesInWithTheTitleAndGoesWithThePlayTap()
	{
		StartScreen();
		Assert.True(CPController.IsVisible);

		EngineHost.Tap(Scenes.PlayButton);
		EngineHost.Step();

		Assert.False(CPController.IsVisible);
	}

	[Fact]
	public void CrossPromotionDeluxeDoesWhatWasAskedBeforeItsSetup()
	{
		ITownCPHelper helper = new CPDeluxeHelper();
		// The AnimateIn asked for before Setup is held back and carried out once Setup runs.
		helper.ChangeAction(CrosspromotionAction.AnimateIn);
		Assert.False(CPDeluxe.IsVisible);

		helper.Setup();
		Assert.True(CPController.IsVisible && CPDeluxe.IsVisible);

		helper.ChangeAction(CrosspromotionAction.AnimatedOut);
		Assert.False(CPController.IsVisible || CPDeluxe.IsVisible);
	}

	[Fact]
	public void SoundAndMusicSwitchesOfTheSettingsModuleMuteThePlayingSounds()
	{
		SoundPlayer player = SceneKit.Add<SoundPlayer>("Sounds");
		SceneKit.Add<SoundList>("Effects", player.transform).sounds = new[] { Scenes.Sound("Honk") };
		SoundList music = SceneKit.Add<SoundList>("Music", player.transform);
		music.isMusic = true;
		music.sounds = new[] { Scenes.Sound("Theme") };
		player.Initialize();
		TownGameSettings.Setup();
		player.Play("Honk");
		player.Play("Theme");
		// The playing sources are ordered by clip name, so Honk (effects) comes first and Theme
		// (music) second.
		AudioSource[] sources = player.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).OrderBy(s => s.clip.name).ToArray();

		// Switching sound effects off mutes only the effects source. Switching music off then
		// mutes the music too, and switching both back on unmutes both.
		GameSettingsController.ChangeModuleStatus(GameSettingsModuleType.SFX, false);
		Assert.Equal(new[] { true, false }, sources.Select(s => s.mute));
		GameSettingsController.ChangeModuleStatus(GameSettingsModuleType.MUSIC, false);
		Assert.Equal(new[] { true, true }, sources.Select(s => s.mute));
		GameSettingsController.ChangeModuleStatus(GameSettingsModuleType.SFX, true);
		GameSettingsController.ChangeModuleStatus(GameSettingsModuleType.MUSIC, true);
		Assert.Equal(new[] { false, false }, sources.Select(s => s.mute));
	}
}
