/*
 * Parts data of one hair style: its front and back graphics, the colour it has by default, and per
 * animal type the height of the front hair and how far it lifts the hat. Types not listed use 0.
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public class AnimalHairData
    {
        [SerializeField] private AnimalHairType hairType;
        [SerializeField] private SVGAsset frontHair;
        [SerializeField] private SVGAsset backHair;
        [SerializeField] private AnimalHairColorType defaultColor;
        [SerializeField] private List<HairHeight> heights = new List<HairHeight>();

        public AnimalHairType HairType
        {
            get { return hairType; }
        }

        public SVGAsset FrontHairSVG
        {
            get { return frontHair; }
        }

        public SVGAsset BackHairSVG
        {
            get { return backHair; }
        }

        public AnimalHairColorType DefaultColor
        {
            get { return defaultColor; }
        }

        public float GetFrontHairHeight(AnimalType animalType)
        {
            HairHeight height = heights.Find(h => h.animalType == animalType);
            return height != null ? height.frontHairHeight : 0f;
        }

        public float GetHatHeight(AnimalType animalType)
        {
            HairHeight height = heights.Find(h => h.animalType == animalType);
            return height != null ? height.hatHeight : 0f;
        }

        [Serializable]
        public class HairHeight
        {
            public AnimalType animalType;
            public float frontHairHeight;
            public float hatHeight;
        }
    }
}
