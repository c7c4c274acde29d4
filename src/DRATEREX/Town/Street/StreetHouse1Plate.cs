/*
 * Shows one of five plate pictures, chosen by currentPlateType, and keeps the choice in save data.
 * StreetHouse1PlateSaveData copies the base item fields, effect data included, and adds the plate
 * type. ApplySaveData reads it back and refreshes the picture.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;

namespace DRATEREX.Town.Street
{
    [Serializable]
    public class StreetHouse1PlateSaveData : DRATEREX.Town.Core.ItemSaveData
    {
        public StreetHouse1Plate.PlateType plateType;
        public StreetHouse1PlateSaveData(DRATEREX.Town.Core.ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            DefaultLocationId = baseData.DefaultLocationId;
            Position = baseData.Position;
            EffectSaveData = baseData.EffectSaveData;
        }
    }

    public class StreetHouse1Plate : DRATEREX.Town.Core.ItemDraggable
    {
        public enum PlateType
        {
            Plate01,
            Plate02,
            Plate03,
            Plate04,
            Plate05
        }

        [SerializeField] private SVGImporter.SVGRenderer visual;
        [SerializeField] private PlateType currentPlateType;
        [SerializeField] private List<SVGImporter.SVGAsset> svgAssetList;

        /// <summary>
        /// Unity calls this in the editor when inspector values change, so the picture follows the
        /// chosen type outside play mode.
        /// </summary>
        public void OnValidate()
        {
            UpdateVisual();
        }

        #region SERIALIZE_AND_DESERIALIZE_DATA
        public override DRATEREX.Town.Core.SaveData GetSaveData()
        {
            StreetHouse1PlateSaveData saveData = new StreetHouse1PlateSaveData((DRATEREX.Town.Core.ItemSaveData)base.GetSaveData());
            saveData.plateType = currentPlateType;

            return saveData;
        }

        public override void ApplySaveData(DRATEREX.Town.Core.SaveData data)
        {
            base.ApplySaveData(data);

            // A direct cast: save data of any other type throws here, after the base data has been
            // applied.
            StreetHouse1PlateSaveData currentData = (StreetHouse1PlateSaveData)data;

            currentPlateType = currentData.plateType;

            UpdateVisual();
        }
        #endregion

        private void UpdateVisual()
        {
            int plateIndex = (int)currentPlateType;
            // The enum value is the list index: Plate03 is 2 and needs at least three assets.
            // Otherwise the current picture stays.
            if(svgAssetList.Count > plateIndex)
            {
                visual.vectorGraphics = svgAssetList[(int)currentPlateType];
            }
        }

    }
}
