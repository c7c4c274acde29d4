/*
 * Save record of the garden: for each plant slot, by slot index, whether it holds a seed or plant,
 * which plant (PlantGrowManage's plant id) and its growth state.
 */
using System;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    [Serializable]
    public struct PlantSlotSaveData
    {
        public bool hasSeed;
        public int plantId;
        public int plantState;
    }

    public class PlantSaveData : SaveData
    {
        public const int MaxSlotCount = 10;

        public PlantSlotSaveData[] haveSeeds;

        public PlantSaveData(SaveData baseData) : base(baseData)
        {
            haveSeeds = new PlantSlotSaveData[MaxSlotCount];
        }
    }
}
