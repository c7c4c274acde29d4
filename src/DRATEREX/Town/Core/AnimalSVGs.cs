/*
 * Parts data of one animal type: its body part and face graphics, the heights of its glasses, hat
 * and mouth attach points, whether it is a child and the hair it has by default.
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Entries are matched by animalType in AnimalPartsManager.GetAnimalSVGs, so each type should
    /// appear once in that list.
    /// </summary>
    [Serializable]
    public class AnimalSVGs
    {
        [SerializeField] private AnimalType animalType;
        [SerializeField] private List<AnimalFace> faces = new List<AnimalFace>();

        [SerializeField] private SVGAsset head;
        [SerializeField] private SVGAsset body;
        [SerializeField] private SVGAsset arm;
        [SerializeField] private SVGAsset leg;

        [SerializeField] private float glassesOffset;
        [SerializeField] private float hatOffset;
        [SerializeField] private float mouthOffset;
        [SerializeField] private bool isChild;
        /// <summary>
        /// An entry whose hair was never set in the inspector gets Bald.
        /// </summary>
        [SerializeField] private AnimalHairType defaultHairType = AnimalHairType.Bald;

        public AnimalType AnimalType
        {
            get { return animalType; }
        }

        public float GlassesOffset
        {
            get { return glassesOffset; }
        }

        public float HatOffset
        {
            get { return hatOffset; }
        }

        public float MouthOffset
        {
            get { return mouthOffset; }
        }

        public bool IsChild
        {
            get { return isChild; }
        }

        public AnimalHairType DefaultHairType
        {
            get { return defaultHairType; }
        }

        public SVGAsset GetFace(AnimalFaceType faceType)
        {
            // The first face of the requested type is used. A face type that isn't listed gives
            // null without logging, unlike the manager's lookups.
            AnimalFace animalFace = faces.Find(f => f.type == faceType);
            return animalFace != null ? animalFace.SVG : null;
        }

        public SVGAsset GetBodyPart(AnimalPartType partType)
        {
            // Head is handled only here, not by AnimalCostume.GetBodyPart. Any part type without a
            // case returns null.
            switch (partType)
            {
                case AnimalPartType.Head:
                    return head;
                case AnimalPartType.Body:
                    return body;
                case AnimalPartType.Arm:
                    return arm;
                case AnimalPartType.Leg:
                    return leg;
            }
            return null;
        }

        [Serializable]
        public class AnimalFace
        {
            public AnimalFaceType type;
            public SVGAsset SVG;
        }
    }
}
