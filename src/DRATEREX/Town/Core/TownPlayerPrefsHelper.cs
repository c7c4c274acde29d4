/*
 * Caches the player's progress flags, holiday mall values and remote store links in a lazily
 * created singleton backed by PlayerPrefs. The constructor reads every value once, and from then
 * on the properties are the in-memory truth. Each Save method updates one property and then writes
 * all of them back through Save. Purchase flags are handled separately: they use keys the caller
 * supplies, are written straight to PlayerPrefs, and are not touched by the cleanup that deletes
 * the progress keys.
 */
using System;

using UnityEngine;

using DRATEREX.Base.DPConsole;

namespace DRATEREX.Town.Core
{
    public class TownPlayerPrefsHelper
    {
        /// <summary>
        /// Loaded with an empty-string default, so a link that was never saved reads as empty
        /// rather than null.
        /// </summary>
        private string cachedRemoteSettingStoreLinkStreet;
        private string cachedRemoteSettingStoreLinkMall;

        private static TownPlayerPrefsHelper instance;

        /// <summary>
        /// PlayerPrefs stores each value under these key strings; renaming one makes an existing
        /// player's saved value unreachable, and its default is used instead.
        /// </summary>
        private string key_firstRunEver = "firstrunever";
		private string key_seenStreetOpening = "strtpnng";
        private string key_seenMallOpening = "mllpnng";
        private string key_seenHolidayOpening = "hldypnng";
        private string key_holidayMallOpenedTimes = "hldympnedtimes";
        private string key_holidayMallRandomFloor = "hldyrandomfloor";

        private string key_cachedRemoteSetting_storeLinkMall = "cachedstorelinkmall";
        private string key_cachedRemoteSetting_storeLinkStreet = "cachedstorelinkstreet";
        
        #region Properies

        /// <summary>
		/// Gets a value indicating whether this instance is the first time user of Town (Street).
		/// </summary>
		public bool firstRunEver
        {
            get;
			private set;
        }

		/// <summary>
		/// Gets or sets a value indicating whether the user has already seen the Street Opening Video.
		/// </summary>
        public bool seenStreetOpening
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user has already seen the Mall Opening Video.
        /// </summary>
        public bool seenMallOpening
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the user has already seen the Holiday Opening Video.
        /// </summary>
        public bool seenHolidayOpening
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the holiday mall's random floor level.
        /// </summary>
        public int holidayMallRandomFloor
        {
            // SaveHolidayMallRandomFloor stores only 1 or 0 here, but Load accepts whatever int is
            // stored.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the number of times the holiday mall has been opened.
        /// </summary>
        public int holidayMallOpenedTimes
        {
            get;
            private set;
        }

        #endregion

        #region Singleton

        public static TownPlayerPrefsHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    // Creating the instance runs Load, so the first Instance access is where
                    // stored values are read.
                    instance = new TownPlayerPrefsHelper();
                }
                return instance;
            }
        }

        private TownPlayerPrefsHelper()
        {
            Load();
        }

        #endregion

        #region Save/Load values

        public void SaveFirstRunEver(bool firstRunEver)
        {
            this.firstRunEver = firstRunEver;
            Save();
        }

		/// <summary>
		/// Saves the state of whether the user has seen the Street Opening Video.
		/// </summary>
		/// <param name="seenOpening">Whether the user has already seen the Opening Video.</param>
		public void SaveSeenStreetOpening(bool seenOpening)
        {
            seenStreetOpening = seenOpening;
            Save();
        }

        /// <summary>
        /// Saves the state of whether the user has seen the Mall Opening Video.
        /// </summary>
        /// <param name="seenOpening">Whether the user has already seen the Opening Video.</param>
        public void SaveSeenMallOpening(bool seenOpening)
        {
            seenMallOpening = seenOpening;
            Save();
        }
        
        /// <summary>
        /// Saves the state of whether the user has seen the Holiday Opening Video.
        /// </summary>
        /// <param name="seenOpening">Whether the user has already seen the Opening Video.</param>
        public void SaveSeenHolidayOpening(bool seenOpening)
        {
            seenHolidayOpening = seenOpening;
            Save();
        }

        /// <summary>
        /// Saves the number of times the holiday mall has been opened.
        /// </summary>
        /// <param name="openedTimes">Number of times.</param>
        public void SaveHolidayMallOpenedTimes(int openedTimes)
        {
            holidayMallOpenedTimes = openedTimes;
            Save();
        }
        
        /// <summary>
        /// Saves the value of whether the holiday mall's random floom level is true.
        /// </summary>
        /// <param name="isRandom">Whether to make the random floor level true or false.</param>
        public void SaveHolidayMallRandomFloor(bool isRandom)
        {
            // The bool is stored as an int: true becomes 1 and false becomes 0.
            holidayMallRandomFloor = (isRandom == true ? 1 : 0);
            Save();
        }

        public string GetCachedStoreLink(Games game)
        {
            // Only Street and Mall have a cached link; any other game returns an empty string.
            switch(game)
            {
                case Games.Street:
                    return cachedRemoteSettingStoreLinkStreet;

                case Games.Mall:
                    return cachedRemoteSettingStoreLinkMall;

                default:
                    return string.Empty;
            }
        }
        public void SaveStoreLink(Games game, string storeLink)
        {
            string cachedStoreLink = GetCachedStoreLink(game);
            // Writes only when the link differs; e.g. saving the same Mall link again does
            // nothing, and a game other than Street or Mall returns before Save.
            if (storeLink != cachedStoreLink)
            {
                switch(game)
                {
                    case Games.Street:
                        cachedRemoteSettingStoreLinkStreet = storeLink;
                        break;

                    case Games.Mall:
                        cachedRemoteSettingStoreLinkMall = storeLink;
                        break;

                    default:
                        return;
                }

                Save();
            }
        }

        public void SetItemBought(string itemKey)
        {
            // Purchase flags live under the caller's key, are saved immediately, and are not
            // covered by CleanPlayerPrefs.
            PlayerPrefs.SetInt(itemKey, 1);
            PlayerPrefs.Save();
        }

        public bool IsItemBought(string itemKey)
        {
            // A key that was never set reads as 0, so an unknown item counts as not bought; only
            // the exact value 1 counts as bought.
            return PlayerPrefs.GetInt(itemKey, 0) == 1;
        }

        public void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        #endregion

        public void CleanTownPlayerPrefs()
        {
            // Deletes the stored keys only; the in-memory properties keep their values, so the
            // next Save writes them back.
            CleanPlayerPrefs();
        }

        private void Save()
        {
            try
            {
                // Every value is written on each save, so one changed flag still rewrites all
                // eight keys before the single PlayerPrefs.Save.
                PlayerPrefs.SetInt(key_firstRunEver, firstRunEver ? 1 : 0);
                PlayerPrefs.SetInt(key_seenStreetOpening, seenStreetOpening ? 1 : 0);
                PlayerPrefs.SetInt(key_seenMallOpening, seenMallOpening ? 1 : 0);
                PlayerPrefs.SetInt(key_seenHolidayOpening, seenHolidayOpening ? 1 : 0);
                PlayerPrefs.SetInt(key_holidayMallOpenedTimes, holidayMallOpenedTimes);
                PlayerPrefs.SetInt(key_holidayMallRandomFloor, holidayMallRandomFloor);
                
                PlayerPrefs.SetString(key_cachedRemoteSetting_storeLinkStreet, cachedRemoteSettingStoreLinkStreet);
                PlayerPrefs.SetString(key_cachedRemoteSetting_storeLinkMall, cachedRemoteSettingStoreLinkMall);
                
                PlayerPrefs.Save();
            }
            catch (Exception e)
            {
                // A failed write deletes all progress keys, so the next Load starts from defaults:
                // first run true, nothing seen, counters zero.
                CleanPlayerPrefs();
                UnityEngine.Debug.Log("Exception while saving game data: " + e.Message);
            }
        }

        private void Load()
        {
            try
            {
                // The first-run flag defaults to 1, so a player with no saved data is treated as
                // running for the first time, while the seen flags default to false.
                firstRunEver = PlayerPrefs.GetInt(key_firstRunEver, 1) == 1 ? true : false;
                seenStreetOpening = PlayerPrefs.GetInt(key_seenStreetOpening, 0) == 1 ? true : false;
                seenMallOpening = PlayerPrefs.GetInt(key_seenMallOpening, 0) == 1 ? true : false;
                seenHolidayOpening = PlayerPrefs.GetInt(key_seenHolidayOpening, 0) == 1;
                // No default is given, so a missing count reads as the PlayerPrefs default of 0.
                holidayMallOpenedTimes = PlayerPrefs.GetInt(key_holidayMallOpenedTimes);
                holidayMallRandomFloor = PlayerPrefs.GetInt(key_holidayMallRandomFloor, 0);

                cachedRemoteSettingStoreLinkStreet = PlayerPrefs.GetString(key_cachedRemoteSetting_storeLinkStreet, string.Empty);
                cachedRemoteSettingStoreLinkMall = PlayerPrefs.GetString(key_cachedRemoteSetting_storeLinkMall, string.Empty);
            }
            catch (Exception e)
            {
                // On a read failure the keys are deleted; properties read before the exception
                // keep their values and the rest stay at their type defaults.
                CleanPlayerPrefs();
                UnityEngine.Debug.Log("Exception while loading game data: " + e.Message);
            }
        }

        private void CleanPlayerPrefs()
        {
            PlayerPrefs.DeleteKey(key_firstRunEver);
			PlayerPrefs.DeleteKey(key_seenStreetOpening);
            PlayerPrefs.DeleteKey(key_seenMallOpening);
            PlayerPrefs.DeleteKey(key_seenHolidayOpening);
            PlayerPrefs.DeleteKey(key_holidayMallOpenedTimes);
            PlayerPrefs.DeleteKey(key_holidayMallRandomFloor);
            PlayerPrefs.DeleteKey(key_cachedRemoteSetting_storeLinkStreet);
            PlayerPrefs.DeleteKey(key_cachedRemoteSetting_storeLinkMall);
        }
    }
}
