/*
 * Initialize starts the serialized SoundPlayer and publishes this component as the static
 * Instance, so the last one initialized wins.
 */
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class StartSceneSoundHelper : MonoBehaviour, IInitializeable
    {
        public static StartSceneSoundHelper Instance { get { return instance; } }
        /// <summary>
        /// Reads through the static instance, so it fails before any Initialize has run.
        /// </summary>
        public SoundPlayer SoundPlayer { get { return instance.soundPlayer; } }

        private static StartSceneSoundHelper instance;
        
        [SerializeField]
        private SoundPlayer soundPlayer;

        public void Initialize()
        {
            soundPlayer.Initialize();
            instance = this;
        }
    }
}
