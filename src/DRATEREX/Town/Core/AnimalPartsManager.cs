/*
 * The parts data of all animals, loaded once from Resources: body parts and faces per animal type,
 * hair styles, hair colours and costumes. A colour not listed is white; a type with no data logs
 * an error and gives null.
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The asset is looked up by the path in location rather than referenced directly, so the
    /// Instance property only finds an asset made from this menu entry if it sits where
    /// ResourceManager.GetObject resolves that path.
    /// </summary>
    [CreateAssetMenu(fileName = "AnimalPartsManager", menuName = "AnimalPartsManager")]
    public class AnimalPartsManager : ScriptableObject
    {
        #region static

        const string location = "Managers/AnimalPartsManager";

        private static AnimalPartsManager instance;

        public static AnimalPartsManager Instance
        {
            get
            {
                // The asset is loaded on first access and cached. If the lookup gives null,
                // nothing is cached, so every later access tries the load again.
                if (instance == null)
                {
                    instance = ResourceManager.GetObject<AnimalPartsManager>(location);
                }

                return instance;
            }
        }

        /// <summary>
        /// All three static shortcuts go through Instance, so whichever is called first triggers
        /// the load.
        /// </summary>
        public static AnimalSVGs GetSVG(AnimalType animalType)
        {
            return Instance.GetAnimalSVGs(animalType);
        }

        public static Color GetHairColor(AnimalHairColorType colorType)
        {
            return Instance.GetHairColorData(colorType);
        }

        public static AnimalCostume GetCostume(AnimalCostumeType costumeType)
        {
            return Instance.GetCostumeData(costumeType);
        }

        #endregion

        [SerializeField] private List<AnimalSVGs> animalSVGs = new List<AnimalSVGs>();
        [SerializeField] private List<AnimalHairData> hairs = new List<AnimalHairData>();
        [SerializeField] private List<AnimalHairColorProperty> hairColors = new List<AnimalHairColorProperty>();
        [SerializeField] private List<AnimalCostume> costumes = new List<AnimalCostume>();

        public AnimalSVGs GetAnimalSVGs(AnimalType animalType)
        {
            // List.Find returns the first entry of that type, so any later duplicate entry for the
            // same AnimalType is never used.
            AnimalSVGs svgs = animalSVGs.Find(s => s.AnimalType == animalType);
            if (svgs == null)
            {
                // The error is only logged. Null is still returned, so the caller has to handle a
                // missing type.
                Debug.LogError("You didn't assign animal SVG of type: " + animalType);
            }
            return svgs;
        }

        public AnimalHairData GetHairData(AnimalHairType hairType)
        {
            AnimalHairData hairData = hairs.Find(h => h.HairType == hairType);
            if (hairData == null)
            {
                Debug.LogError("You didn't assign hair data of type: " + hairType);
            }
            return hairData;
        }

        public Color GetHairColorData(AnimalHairColorType colorType)
        {
            // Unlike the other lookups, a missing colour logs nothing. For example, an unlisted
            // colour type quietly gives Color.white.
            AnimalHairColorProperty property = hairColors.Find(c => c.ColorType == colorType);
            return property != null ? property.ColorValue : Color.white;
        }

        public AnimalCostume GetCostumeData(AnimalCostumeType costumeType)
        {
            AnimalCostume costume = costumes.Find(c => c.CostumeType == costumeType);
            if (costume == null)
            {
                Debug.LogError("You didn't assign costume of type: " + costumeType);
            }
            return costume;
        }
    }

    [Serializable]
    public class AnimalHairColorProperty
    {
        /// <summary>
        /// These fields are public so the list in AnimalPartsManager can be edited entry by entry
        /// in the inspector.
        /// </summary>
        public AnimalHairColorType ColorType;

        public Color ColorValue;
    }

    [Serializable]
    public class AnimalCostume
    {
        public AnimalCostumeType CostumeType;

        public SVGAsset Body;

        public SVGAsset Arm;

        public SVGAsset Leg;

        public SVGAsset GetBodyPart(AnimalPartType partType)
        {
            // Head is not a case here, so a costume returns null for a head (and for any other
            // part type), while AnimalSVGs.GetBodyPart does return a head.
            switch (partType)
            {
                case AnimalPartType.Body:
                    return Body;
                case AnimalPartType.Arm:
                    return Arm;
                case AnimalPartType.Leg:
                    return Leg;
            }
            return null;
        }
    }
}
