/*
 * Sends analytics events through DPAnalytics.LogEventFlurry for portal taps, exits, app starts
 * from another game, area entry, items brought in from other games and special interactions. Each
 * public method builds a parameter dictionary and echoes the event to the console through Log.
 * Item events are sent once per unique id, tracked in a static list until ResetItemsLog clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using DRATEREX.Base;

namespace DRATEREX.Town.Core {
    public class TownAnalyticsHelper {

        /// <summary>
        /// Unique ids of items already reported since the last reset. The list is static, so it
        /// persists until ResetItemsLog is called.
        /// </summary>
        private static List<string> usedItemList = new List<string>();


        public static void LogTapGamePortal(string portalName, bool installed) {

            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            string installedStr = installed ? "installed" : "not installed";
            // Example: portal "Farm" that is not installed gives the value "TappedArea Farm (not
            // installed)".
            eventParams.Add("Area_Tap", "TappedArea " + portalName + " (" + installedStr + ")");
            Log("SharedStreet_Tap, " + portalName + ", " + installedStr);
            DPAnalytics.LogEventFlurry("SharedStreet_Tap", eventParams);
        }

        public static void LogSharedMapExit() {

            Log("SharedStreet_Exit");
            DPAnalytics.LogEventFlurry("SharedStreet_Exit", new Dictionary<string, string>() {
                {"SharedStreet_Exit", "SharedStreet_Exit"}
            });
        }

        public static void LogOpenFromPortal(string sourceGameName) {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("Source name", sourceGameName);
            Log("SharedStreet_AppStart, from " + sourceGameName);
            DPAnalytics.LogEventFlurry("SharedStreet_AppStart", eventParams);
        }

        public static void LogEnterArea(string areaName) {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("Scene", areaName);
            Log("AreaEnter, " + areaName);
            DPAnalytics.LogEventFlurry("AreaEnter", eventParams);
        }

        public static void ResetItemsLog() {
            usedItemList.Clear();
        }

        public static void LogItemUsed(int itemID, string uniqueID) {
            string gameName = ItemTypeHelper.GetGameName(itemID);
            // Only items belonging to another game are reported. Items of the running game or of
            // "Shared" are skipped, and each unique id is sent once until the list is reset.
            if (gameName != LinkerGameGlobalManager.GameName.ToString() && gameName != "Shared" && !usedItemList.Contains(uniqueID)) {
                usedItemList.Add(uniqueID);
                SendItemUsedFlurryEvent(itemID);
            }
        }

        private static void SendItemUsedFlurryEvent(int itemID) {
            
            // The area parameter joins the item's game name and scene name with an underscore.
            string name = ItemTypeHelper.GetGameName(itemID) + "_" + ItemTypeHelper.GetSceneName(itemID);
            DPAnalytics.LogEventFlurry("ItemBrought" ,new Dictionary<string, string>() {
                {"Area", name}
            });
            Log("ItemBrought: " + name);
        }

        public static void LogSpecialInteraction(string eventName) {
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("Action", eventName);
            Log("Special_Interaction, " + eventName);
            DPAnalytics.LogEventFlurry("Special_Interaction", eventParams);
        }

        private static void Log(string info) {
            // This only controls the console echo; the analytics event itself is sent whether or
            // not test mode is on.
            if (TownGameSettings.IsTestMode) {
                Debug.Log("<<< TownAnalyticsHelper >>> " + info);
            }
        }
    }
}
