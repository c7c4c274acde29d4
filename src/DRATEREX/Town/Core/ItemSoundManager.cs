/*
 * Plays item sounds through a ZenvoRix SoundPlayer on a persistent object that is created lazily
 * from a prefab. The Instance getter loads and instantiates the prefab on first use and calls
 * Initialize, which caches the SoundPlayer. InitializeSoundList must run after that. It gathers
 * every distinct custom sound from the given items into one SoundList, picked by index from the
 * player's children. The Play methods return the player's sound id, which StopCustomItemSound,
 * IsSoundPlaying and SetPitch take back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemSoundManager : MonoBehaviour, IInitializeable
    {
		private const string prefabPath = "Managers/ItemSoundManager";

        private static ItemSoundManager _instance;

        private ZenvoRix.SoundPlayer soundPlayer;
        private ZenvoRix.SoundList customItemSoundList;

        private const string SOUND_GENERAL_PICKUP = "PickUpItem";
        private const string SOUND_GENERAL_DROP = "DropItem";
        private const string SOUND_GENERAL_DROP_BOUNCE = "DropItemBounce";
        private const string SOUND_GENERAL_FILL_DRINKABLE = "FillDrinkable";
        private const string SOUND_GENERAL_COOKING = "Cooking";
        private const string SOUND_GENERAL_Wrapping = "Wrapping";

        /// <summary>
        /// Index into the array returned by GetComponentsInChildren&lt;SoundList&gt; on the player.
        /// With the default of 1, the hierarchy needs at least two SoundList components.
        /// </summary>
        [SerializeField] private int customItemSoundListIndexInSoundPlayer = 1;

        /// <summary>
        /// Lazy singleton: the first access loads the prefab through ResourceManager, instantiates
        /// it and initializes it. It is kept across scene loads only in play mode.
        /// </summary>
        public static ItemSoundManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    ItemSoundManager prefabResource = ResourceManager.GetObject<ItemSoundManager>(prefabPath);
                    _instance = Instantiate(prefabResource);

                    _instance.Initialize();

                    if (Application.isPlaying)
                    {
                        DontDestroyOnLoad(_instance);
                    }
                }
                return _instance;
            }
        }

        public void Initialize()
        {
            soundPlayer = GetComponent<ZenvoRix.SoundPlayer>();
        }

        /// <summary>
        /// Does nothing outside play mode. Items with null entries log an error per null and still
        /// contribute their other sounds.
        /// </summary>
        public void InitializeSoundList(List<ItemDraggable> itemList)
        {
            if (Application.isPlaying)
            {
                List<ZenvoRix.SoundInfo> soundsNeeded = new List<ZenvoRix.SoundInfo>();
                foreach (var item in itemList) 
                {
                    foreach (var customSound in item.CustomSounds()) 
                    {
                        if(customSound == null)
                        {
                            Debug.LogError($"Item {item.name} has a null assigned as custom sound!");
                            continue;
                        }

                        // A duplicate sound, as judged by List.Contains, is added once even when
                        // several items share it.
                        if (!soundsNeeded.Contains(customSound))
                        {
                            soundsNeeded.Add(customSound);
                        }
                    }
                }

                // The player is initialized before its child SoundList is looked up and refilled.
                soundPlayer.Initialize();

                // The lookup runs only once; later calls reuse the cached list and just replace
                // its sounds.
                if(customItemSoundList == null)
                {
                    customItemSoundList = soundPlayer.GetComponentsInChildren<ZenvoRix.SoundList>()[customItemSoundListIndexInSoundPlayer];
                }

                // Replaces the list's whole sound set, then reinitializes it with its existing
                // pool size so the new sounds are ready to play.
                customItemSoundList.sounds = soundsNeeded.ToArray();
                customItemSoundList.Initialize(customItemSoundList.poolSize);
            }
        }

        public int PlayGeneralWrapping(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_Wrapping, parent);
        }

        public int PlayGeneralPickUp(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_PICKUP, parent);
        }

        public int PlayGeneralDrop(Transform parent)
        {
            return  soundPlayer.Play(SOUND_GENERAL_DROP, parent);
        }

        public int PlayGeneralDropBounce(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_DROP_BOUNCE, parent);
        }

        public int PlayGeneralFillDrinkable(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_FILL_DRINKABLE, parent);
        }

        public int PlayGeneralCooking(Transform parent)
        {
            return soundPlayer.Play(SOUND_GENERAL_COOKING, parent);
        }

        /// <summary>
        /// Returns -1 without playing when allowDuplicate is false and a sound with that name is
        /// already playing; otherwise returns the id from Play.
        /// </summary>
        public int PlayCustomItemSound(string soundName, Transform parent, bool allowDuplicate = true)
        {
            if(!allowDuplicate && IsSoundPlaying(soundName))
            {
                return -1;
            }

            return soundPlayer.Play(soundName, parent);
        }

        public void StopCustomItemSound(int id)
        {
            // Always passes 0.5f as Stop's second argument, while the music players in this
            // document pass -1f.
            soundPlayer.Stop(id, 0.5f);
        }

        public bool IsSoundPlaying(int id)
        {
            return soundPlayer.IsSoundPlaying(id);
        }

        public bool IsSoundPlaying(string name)
        {
            return soundPlayer.IsSoundPlaying(name);
        }

        public void SetPitch(int soundID, float pitch)
        {
            soundPlayer.SetPitch(soundID, pitch);
        }
    }
}
