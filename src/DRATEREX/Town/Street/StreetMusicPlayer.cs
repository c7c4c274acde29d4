/*
 * Runs a background-music singleton that picks a track from the loaded scene name and plays it
 * through a SoundPlayer. Instantiate creates and initializes one persistent copy. Initialize hooks
 * TownLoader and the instrument player, so music stops when a loading animation begins, restarts
 * when loading completes, and pauses while instrument music plays. currentSoundID is the handle of
 * the playing sound, currentSoundName is the wanted track, and playingInstrument holds back
 * playback until the instrument stops.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class StreetMusicPlayer : MonoBehaviour, IInitializeable, IMusicPlayer
	{
		static StreetMusicPlayer _instance;

		public static StreetMusicPlayer Instance
		{
			get
			{
				return _instance;
			}
		}

		private SoundPlayer soundPlayer;

		private const string SOUND_SPLASHSCREEN = "BGM_SplashScreen";
		private const string SOUND_InHouseBGM = "BGM_InHouse";
		private const string SOUND_OutsideBGM = "BGM_Outside";
		private const string SOUND_INSTALLATION = "BGM_Installation";
		private const string SOUND_RADIO_Park = "BGM_RadioPark";
		private const string SOUND_RADIO_House1 = "BGM_RadioHouse1";
		private const string SOUND_SHARED_STREET= "BGM_SharedStreet";

        private int? currentSoundID;
		private string currentSoundName;
		private bool playingInstrument;
		void IMusicPlayer.ToggleDayNight (bool day){}

		public void Instantiate()
		{
			// Only the first call creates the copy; later calls still register the existing
			// instance with TownMusicPlayer.
			if (_instance == null)
			{
				_instance = GameObject.Instantiate (this);
				_instance.Initialize ();
				DontDestroyOnLoad (_instance);
			}
			TownMusicPlayer.IMusicPlayerInsance = _instance;
		}

		public void Initialize ()
		{
			soundPlayer = GetComponent<SoundPlayer> ();
			soundPlayer.Initialize ();

			// Removing each handler before adding it keeps handlers from stacking if Initialize
			// runs more than once.
			TownLoader.OnLoadingAnimationInStart -= this.OnLoadingAnimationInStart;
			TownLoader.OnLoadingAnimationInStart += this.OnLoadingAnimationInStart;

			TownLoader.OnLoadProcessComplete -= this.PlayLoadedSceneMusic;
			TownLoader.OnLoadProcessComplete += this.PlayLoadedSceneMusic;

			// Instrument player, pause music when playing.
			InstrumentMusicPlayer.Instance.OnInstrumentMusicStart -= OnInstrumentMusicStart;
			InstrumentMusicPlayer.Instance.OnInstrumentMusicStop -= OnInstrumentMusicStop;
			InstrumentMusicPlayer.Instance.OnInstrumentMusicStart += OnInstrumentMusicStart;
			InstrumentMusicPlayer.Instance.OnInstrumentMusicStop += OnInstrumentMusicStop;

            // Play the music for the scene we just loaded
			PlayLoadedSceneMusic ();
		}

		public void PlayLoadedSceneMusic()
		{
            var sceneName = SceneLoader.BaseLoader.GetSceneName();
			switch (sceneName)
			{
			case "start": PlaySplashScreenSound();
				break;
			case "Street1": PlayOutsideBackgroundSound();
				break;
			case "Park": PlayOutsideBackgroundSound();
				break;
			case "SharedStreet": ToggleToSound (SOUND_SHARED_STREET);
				break;
			// Any scene name not listed falls back to the in-house track.
			default: PlayInHouseBackgroundSound();
				break;
			}
		}

		public void PlaySplashScreenSound ()
		{
	        ToggleToSound(SOUND_SPLASHSCREEN);
		}

		public void PlayInHouseBackgroundSound ()
		{
			ToggleToSound (SOUND_InHouseBGM);
		}

		public void PlayOutsideBackgroundSound ()
		{
			ToggleToSound (SOUND_OutsideBGM);
		}

		public void PlayInstallationSound()
		{
			ToggleToSound (SOUND_INSTALLATION);
		}
		public void PlayHouse1RadioSound()
		{
			ToggleToSound (SOUND_RADIO_House1);
		}
		public void PlayParkRadioSound()
		{
			ToggleToSound (SOUND_RADIO_Park);
		}

		void OnLoadingAnimationInStart()
		{
			// Clearing the name here lets the same track restart after loading, since
			// ToggleToSound skips a name it already holds.
			StopCurrentMusic (true);
		}

		void StopCurrentMusic(bool cleanSoundName)
		{
			if (currentSoundID.HasValue)
			{
				soundPlayer.Stop (currentSoundID.Value);
				currentSoundID = null;
				// The name is cleared only when something was playing.
				if (cleanSoundName)
					currentSoundName = string.Empty;
			}
		}

		void ToggleToSound(string sound)
		{
			// We already play this sound, continue
			if (currentSoundName == sound)
				return;
			
			StopCurrentMusic (true);
            // While an instrument plays, the track is only remembered, so OnInstrumentMusicStop
            // can start it later.
            if (!playingInstrument)
				currentSoundID = soundPlayer.Play (sound);
			currentSoundName = sound;
		}

		void OnInstrumentMusicStart()
		{
			// Keeps currentSoundName so the interrupted track resumes when the instrument stops.
			StopCurrentMusic (false);
			playingInstrument = true;
		}

		void OnInstrumentMusicStop()
		{
			playingInstrument = false;
			currentSoundID = soundPlayer.Play (currentSoundName);
		}
	}
}
