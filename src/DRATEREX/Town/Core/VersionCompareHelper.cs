/*
 * Decides whether the running version trails the store version by comparing only the first two
 * dot-separated numbers of each string.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class VersionCompareHelper
    {
        /// <summary>
        /// Only the first two numbers count; e.g. 2.3.9 and 2.3.1 compare as equal.
        /// </summary>
        private const int COMPARE_NUMBER_COUNT = 2;

        /// <summary>
        /// Compare currentVersion to liveVersion, return whether currentVersion is lower than liveVersion.
        /// </summary>
        /// <param name="currentVersion">Current Version of game</param>
        /// <param name="liveVersion">Store Verion of game</param>
        /// <returns>Whether Version is lower than Store Version</returns>
        public bool LowerThanLiveVersion(string currentVersion, string liveVersion)
        {
            bool lower = false;
            int[] currentVersions;
            int[] liveVersions;

            // If either string fails to parse, the loop is skipped and the result is false, so a
            // bad version string never signals an update.
            if (GetVersionNumber(currentVersion, COMPARE_NUMBER_COUNT, out currentVersions) && GetVersionNumber(liveVersion, COMPARE_NUMBER_COUNT, out liveVersions))
            {
                for (int i = 0; i < COMPARE_NUMBER_COUNT; i++)
                {
                    // Numbers are compared left to right and the first difference decides; e.g.
                    // 1.9 against 2.0 is lower at index 0, while 2.0 against 1.9 stops there as
                    // higher, and equal versions end the loop with false.
                    if (currentVersions[i] < liveVersions[i])
                    {
                        lower = true;
                        break;
                    }

                    if (currentVersions[i] > liveVersions[i])
                    {
                        break;
                    }
                }
            }

            return lower;
        }

        private bool GetVersionNumber(string version, int numberCount, out int[] numberArray)
        {
            bool result = false;
            numberArray = new int[numberCount];
            try
            {
                // The trailing dot lets the last number match the pattern; e.g. 1.10.3 becomes
                // 1.10.3., matching 1., 10. and 3. and giving [1, 10], while a single number such
                // as 2 yields [2, 0].
                version = version + ".";
                string pattern = "\\d*\\.";
                MatchCollection matchCollection = Regex.Matches(version, pattern);

                for (int i = 0; i < numberCount; i++)
                {
                    int number;
                    if (i < matchCollection.Count)
                    {
                        // A match with no digits, as in 1..2, leaves an empty string; Int32.Parse
                        // then throws and the method returns false.
                        number = Int32.Parse(matchCollection[i].Value.Replace(".", string.Empty));
                    }
                    else
                    {
                        number = 0;
                    }

                    numberArray[i] = number;
                }

                result = true;
            }
            catch (Exception e)
            {
                Debug.Log("Error parsing version number: " + e);
            }
            return result;
        }
    }
}
