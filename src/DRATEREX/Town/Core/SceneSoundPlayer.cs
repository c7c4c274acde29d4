/*
 * A SoundPlayer that mutes game sound while its scene starts up. Initialize turns sound off
 * through TownGameSettings and waits for LocalSceneManager's OnSceneInitialized. That handler
 * stops all sounds and turns sound back on 0.1 s later, and it can start the scene's ambient loop.
 * The ambient id is tracked so the ambient sound is started at most once until it is stopped.
 */
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SceneSoundPlayer : SoundPlayer
    {
        [SerializeField] private string ambientSoundName;
        [SerializeField] private bool playAmbientOnInitialized;

        /// <summary>
        /// -1 means no ambient sound is playing. PlaySceneAmbient and StopSceneAmbient rely on it.
        /// </summary>
        private int ambientSoundId = -1;

        public override void Initialize()
        {
            base.Initialize();

            TownGameSettings.ToggleSound(false);

            // Removing before adding keeps a second Initialize from subscribing the handler twice.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
        }

        private void OnSceneInitialized()
        {
            // The handler unsubscribes itself, so it runs once per Initialize.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;

            StopAll();

            // Sound is re-enabled on a 0.1 s delay. The ambient sound is started before that delay
            // ends.
            Invoke(nameof(EnableSound), 0.1f);

            if (playAmbientOnInitialized)
            {
                PlaySceneAmbient();
            }
        }

        private void EnableSound()
        {
            TownGameSettings.ToggleSound(true);
        }

        public void PlaySceneAmbient()
        {
            if(ambientSoundId == -1 && !string.IsNullOrEmpty(ambientSoundName))
            {
                ambientSoundId = Play(ambientSoundName);
            }
        }

        public void StopSceneAmbient()
        {
            if (ambientSoundId != -1)
            {
                // Stops by the ambient sound's name, not by the stored id, then clears the id so
                // the ambient sound can be played again.
                Stop(ambientSoundName, -1f);
                ambientSoundId = -1;
            }
        }
    }
}
