/*
 * A food item: its food type picks its picture and its colour (used to tint what it is cooked in).
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The picture and the colour both come from the first foodVisuals entry whose foodType matches
    /// the item's food type.
    /// </summary>
    public class ItemConsumable : ItemDraggable
    {
        [Serializable]
        public struct FoodVisual
        {
            public FoodItemTypes foodType;
            public SVGAsset svg;
            public Color color;
        }

        [SerializeField] protected FoodItemTypes foodType;
        [SerializeField] protected SVGRenderer visual;
        [SerializeField] protected List<FoodVisual> foodVisuals = new List<FoodVisual>();

        public FoodItemTypes FoodType { get { return foodType; } }

        public Color FoodColor
        {
            get
            {
                // If no entry matches the current food type, the colour falls back to white.
                int index = foodVisuals.FindIndex(food => food.foodType == foodType);
                return index >= 0 ? foodVisuals[index].color : Color.white;
            }
        }

        /// <summary>
        /// Only the stored type changes here. FoodColor reads it on its next access, while the
        /// picture is set only in OnValidate.
        /// </summary>
        public void SetFoodType(FoodItemTypes type)
        {
            foodType = type;
        }

        /// <summary>
        /// Unity calls OnValidate in the editor when inspector values change. The picture is left
        /// as it is if no renderer is assigned or no entry matches.
        /// </summary>
        public void OnValidate()
        {
            int index = foodVisuals.FindIndex(food => food.foodType == foodType);
            if (visual != null && index >= 0)
            {
                visual.vectorGraphics = foodVisuals[index].svg;
            }
        }
    }
}
