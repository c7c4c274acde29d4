/*
 * Measures elapsed real time for debug logging. StartRecord stores a name and a start time under a
 * fresh id. StopRecord with that id logs the seconds elapsed and drops the entry. The dictionary
 * is static, so every caller shares the same ids.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core {
    public class TimeRecorder {

        private static Dictionary<int, TimeLabel> timeLableDictionary = new Dictionary<int, TimeLabel>();

        public static int StartRecord(string name) {
            int id = GetNewID();
            timeLableDictionary.Add(id, new TimeLabel(name, GetCurrentTime()));
            return id;
        }

        public static void StopRecord(int id) {
            // Unknown or already-stopped ids are ignored, so stopping twice logs only once.
            if (timeLableDictionary.ContainsKey(id)) {
                TimeLabel label = timeLableDictionary[id];
                Debug.Log("<DEBUG> TimeRecorder: " + label.Name + " takes " + (GetCurrentTime() - label.StartTime) + "s.");
                timeLableDictionary.Remove(id);
            }
        }


        private class TimeLabel {
            public string Name;
            public float StartTime;

            public TimeLabel(string name, float startTime) {
                Name = name;
                StartTime = startTime;
            }
        }

        private static int GetNewID() {
            int id;
            do {
                // Ids are drawn from 0–9999 and redrawn until unused, which keeps open records
                // distinct.
                id = Random.Range(0, 10000);
            } while (timeLableDictionary.ContainsKey(id));
            return id;
        }

        private static float GetCurrentTime() {
            // Real time since startup is not scaled by Time.timeScale, so a slowed or paused game
            // does not change the measured durations.
            return Time.realtimeSinceStartup;
        }
    }
}
