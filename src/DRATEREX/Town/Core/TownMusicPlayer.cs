/*
 * Picks background music by scene and time of day and gives way to instrument music. Initialize
 * caches the SoundPlayer, subscribes to TownLoader and InstrumentMusicPlayer events, and starts
 * the track for the active scene. The loading animation stops music, and a finished load picks the
 * track again. ToggleToSound keeps the current id and name so the same track is not restarted. The
 * name survives an instrument break so the track can resume. Subclasses provide Instantiate, and
 * IMusicPlayer.Instantiate stores its result in the static property.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    public abstract class TownMusicPlayer : MonoBehaviour, IMusicPlayer
    {
        private const string SOUND_BGM_DAY = "BGM_Day";
        private const string SOUND_BGM_NIGHT = "BGM_Night";

        private const string SOUND_SPLASHSCREEN = "BGM_SplashScreen";
        private const string SOUND_SHARED_STREET = "BGM_SharedStreet";

        private ZenvoRix.SoundPlayer soundPlayer;

        /// <summary>
        /// Null when no track is playing, so StopCurrentMusic knows whether there is anything to
        /// stop.
        /// </summary>
        private int? currentSoundID = null;
        /// <summary>
        /// Kept while instrument music plays, so OnInstrumentMusicStop can replay it.
        /// </summary>
        private string currentSoundName;

        protected bool day = true;
        private bool playingInstrument = false;
        
        protected abstract IMusicPlayer Instantiate();

        public static IMusicPlayer IMusicPlayerInsance { get; internal set; }

        void IMusicPlayer.Instantiate()
        {
            IMusicPlayerInsance = Instantiate();
        }

        void IMusicPlayer.ToggleDayNight(bool day)
        {
            this.day = day;
            // Always goes through PlayBackgroundSound. The base version ignores the scene name and
            // chooses BGM_Day or BGM_Night even in the start scene.
            PlayBackgroundSound(GetCurrentSceneName());
        }

        protected void Initialize()
        {
            soundPlayer = GetComponent<ZenvoRix.SoundPlayer>();
            
            // Each handler is removed before it is added, so calling Initialize again never
            // subscribes it twice.
            TownLoader.OnLoadingAnimationInStart -= OnLoadingAnimationInStart;
            TownLoader.OnLoadingAnimationInStart += OnLoadingAnimationInStart;

            TownLoader.OnLoadProcessComplete -= PlayLoadedSceneMusic;
            TownLoader.OnLoadProcessComplete += PlayLoadedSceneMusic;


            InstrumentMusicPlayer.Instance.OnInstrumentMusicStart -= OnInstrumentMusicStart;
            InstrumentMusicPlayer.Instance.OnInstrumentMusicStop -= OnInstrumentMusicStop;

            InstrumentMusicPlayer.Instance.OnInstrumentMusicStart += OnInstrumentMusicStart;
            InstrumentMusicPlayer.Instance.OnInstrumentMusicStop += OnInstrumentMusicStop;

            // Plays the current scene's track at once, without waiting for a load event.
            PlayLoadedSceneMusic();
        }

        protected string GetCurrentSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }

        public virtual void PlayLoadedSceneMusic()
        {
            string sceneName = GetCurrentSceneName();
            // For example, "start" plays BGM_SplashScreen, "SharedStreet" plays BGM_SharedStreet,
            // and any other scene with day false plays BGM_Night.
            switch(sceneName)
            {
                case "start":
                    PlaySplashScreenSound();
                    break;
                case "SharedStreet":
                    ToggleToSound(SOUND_SHARED_STREET);
                    break;
                default:
                    PlayBackgroundSound(sceneName);
                    break;
            }
        }

        public void PlaySplashScreenSound()
        {
            ToggleToSound(SOUND_SPLASHSCREEN);
        }

        public virtual void PlayBackgroundSound(string sceneName)
        {
            ToggleToSound(day ? SOUND_BGM_DAY : SOUND_BGM_NIGHT);
        }

        private void OnLoadProcessComplete()
        {
            PlayLoadedSceneMusic();
        }

        private void OnLoadingAnimationInStart()
        {
            // Clearing the name means the next load restarts the track, even if it is the same one
            // as before.
            StopCurrentMusic(true);
        }

        protected void StopCurrentMusic(bool cleanSoundName)
        {
            if (currentSoundID != null)
            {
                soundPlayer.Stop(currentSoundID.Value, -1f);
                currentSoundID = null;

                // With false, the name stays so the same track can start again later.
                if (cleanSoundName)
                {
                    currentSoundName = string.Empty;
                }
            }
        }

        protected void ToggleToSound(string sound)
        {
            // For example, going from day to day across scenes with no load in between keeps
            // BGM_Day playing without a restart.
            if(currentSoundName == sound)
            {
                return;
            }
            
            StopCurrentMusic(true);

            // While an instrument plays, the track is only recorded; OnInstrumentMusicStop starts
            // it later.
            if(!playingInstrument)
            {
                currentSoundID = soundPlayer.Play(sound);
            }
            currentSoundName = sound;
        }

        private void OnInstrumentMusicStart()
        {
            // Stops the track but keeps its name for the resume in OnInstrumentMusicStop.
            StopCurrentMusic(false);
            playingInstrument = true;
        }

        private void OnInstrumentMusicStop()
        {
            playingInstrument = false;
            currentSoundID = soundPlayer.Play(currentSoundName);
        }
    }
}
