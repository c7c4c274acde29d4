using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public struct SaveDataSignature
    {
        /// <summary> Identify the last used game. </summary>
        public Games game;

        /// <summary> Identify the sub-operation applied to this save data. </summary>
        public string modifier;

        /// <summary> Identify the last saved time. </summary>
        public string timeStamp;

        /// <summary> Identify the save data structure version. </summary>
        public int dataVersionNo;

        /// <summary> Identify the data structure version the game should use. Refer to the number to clear old data in save file. </summary>
        public Dictionary<Games, int> gameDataVersionDictionary;

        public SaveDataSignature Clone()
        {
            return new SaveDataSignature()
            {
                game = this.game,
                modifier = this.modifier,
                timeStamp = this.timeStamp,
                dataVersionNo = this.dataVersionNo,
                gameDataVersionDictionary = this.gameDataVersionDictionary != null ? new Dictionary<Games, int>(this.gameDataVersionDictionary) : null,
            };
        }

        public void ApplySignature(SaveDataSignature signature)
        {
            this.game = signature.game;
            this.modifier = signature.modifier;
            this.timeStamp = signature.timeStamp;
            this.dataVersionNo = signature.dataVersionNo;

            if (signature.gameDataVersionDictionary != null)
            {
                if (this.gameDataVersionDictionary == null)
                {
                    this.gameDataVersionDictionary = new Dictionary<Games, int>(signature.gameDataVersionDictionary);
                }
                else if (!signature.gameDataVersionDictionary.ContainsKey(signature.game))
                {
                    // The signature holds no version of its own game to carry over.
                    return;
                }
                else if (this.gameDataVersionDictionary.ContainsKey(signature.game))
                {
                    this.gameDataVersionDictionary[signature.game] = signature.gameDataVersionDictionary[signature.game];
                }
                else
                {
                    this.gameDataVersionDictionary.Add(signature.game, signature.gameDataVersionDictionary[signature.game]);
                }
            }
        }

        public bool TryGetGameDataVersion(Games game, out int gameDataVersion)
        {
            gameDataVersion = 0;

            if (this.gameDataVersionDictionary != null && this.gameDataVersionDictionary.ContainsKey(game))
            {
                gameDataVersion = this.gameDataVersionDictionary[game];
            }

            return gameDataVersion > 0;
        }
    }
}
