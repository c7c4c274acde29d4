/*
 * Shows one of two fork pictures, picked by currentForkType, and carries that choice through save
 * data. GetSaveData wraps the base item data in StreetHouse1ForkSaveData with the fork type added,
 * and ApplySaveData reads it back and refreshes the picture.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    [Serializable]
    public class StreetHouse1ForkSaveData : DRATEREX.Town.Core.ItemSaveData
    {
        public StreetHouse1Fork.ForkType forkType;
        public StreetHouse1ForkSaveData(DRATEREX.Town.Core.ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            DefaultLocationId = baseData.DefaultLocationId;
            Position = baseData.Position;
        }
    }
    public class StreetHouse1Fork : DRATEREX.Town.Core.ItemDraggable
    {
        public enum ForkType
        {
            Fork01,
            Fork02
        }

        [SerializeField] private SVGImporter.SVGRenderer visual;
        [SerializeField] private ForkType currentForkType;
        [SerializeField] private List<SVGImporter.SVGAsset> svgAssetList;

        /// <summary>
        /// Unity calls OnValidate in the editor when inspector values change, so the picture
        /// follows the chosen type without entering play mode.
        /// </summary>
        public void OnValidate()
        {
            UpdateVisual();
        }

        #region SERIALIZE_AND_DESERIALIZE_DATA
        public override DRATEREX.Town.Core.SaveData GetSaveData()
        {
            StreetHouse1ForkSaveData saveData = new StreetHouse1ForkSaveData((DRATEREX.Town.Core.ItemSaveData)base.GetSaveData());
            saveData.forkType = currentForkType;

            return saveData;
        }

        public override void ApplySaveData(DRATEREX.Town.Core.SaveData data)
        {
            base.ApplySaveData(data);

            // A direct cast: data of any other type throws here, after the base data has been
            // applied.
            StreetHouse1ForkSaveData currentData = (StreetHouse1ForkSaveData)data;

            currentForkType = currentData.forkType;

            UpdateVisual();
        }
        #endregion

        private void UpdateVisual()
        {
            int forkIndex = (int)currentForkType;
            // The enum value is the list index: Fork02 is 1 and needs at least two assets. With
            // too few assets, the current picture stays.
            if(svgAssetList.Count > forkIndex)
            {
                visual.vectorGraphics = svgAssetList[(int)currentForkType];
            }
        }
    }
}
