/*
 * Serves as the shared asset that PetVisual queries for per-type PetSVGs, colour values and
 * pattern overlays, and it also exposes a list of necklace graphics. Instance is loaded from the
 * resource path on first access and cached in a static field, and the static helpers forward to
 * it. Lookups are linear scans over serialized arrays: a missing pet type logs an error and
 * returns null, a missing colour falls back to white, and a missing pattern returns null.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    [CreateAssetMenu(fileName = "PetVisualManager", menuName = "PetVisualManager")]
    public class PetVisualManager : ScriptableObject
    {
        #region static

        const string location = "Managers/PetVisualManager";

        private static PetVisualManager instance;

        public static PetVisualManager Instance
        {
            get
            {
                // Only a null cache triggers a load, so later calls reuse the cached asset.
                if (instance == null)
                {
                    instance = ResourceManager.GetObject<PetVisualManager>(location);
                }

                return instance;
            }
        }

        public List<SVGImporter.SVGAsset> PetNecklaces
        {
            get
            {
                return petNecklaces;
            }
        }

        public static PetSVGs GetSVG(ItemPetType petType)
        {
            return Instance.GetPetSVGs(petType);
        }

        public static Color GetPetColor(PetColor colorType)
        {
            return Instance.GetColor(colorType);
        }

        public static PetPatternAssets GetPetPatternAssets(ItemPetType type, PetPattern pattern)
        {
            return Instance.GetPatternAssets(type, pattern);
        }

        #endregion

        [Header("Bodies")]
        [SerializeField] private PetSVGs[] petSVGs;

        [Header("Decorations")]
        [SerializeField] private List<SVGImporter.SVGAsset> petNecklaces;

        [SerializeField] private PetColorProperty[] colors;

        [SerializeField] private PetPatternProperty[] patterns;
        #region General

        public PetSVGs GetPetSVGs(ItemPetType petType)
        {
            for (var i = 0; i < petSVGs.Length; i++)
            {
                if (petSVGs[i].PetType == petType)
                {
                    return petSVGs[i];
                }
            }

            Debug.LogError("You didn't assign pet SVG of type: " + petType.ToString());
            return null;
        }
        #endregion

        #region Color & Pattern

        /// <summary>
        /// Opaque white is returned when no entry matches; otherwise the first matching entry wins.
        /// </summary>
        private Color GetColor(PetColor colorType)
        {
            Color color = new Color(1f, 1f, 1f, 1f);
            for (var i = 0; i < colors.Length; i++)
            {
                if (colors[i].ColorType == colorType)
                {
                    color = colors[i].ColorValue;
                    break;
                }
            }
            return color;
        }

        /// <summary>
        /// Finds the first entry for the pet type, then the first asset with the pattern inside it.
        /// The outer break stops after that entry even when the pattern is absent, so a pattern
        /// listed only in a later entry for the same type returns null.
        /// </summary>
        private PetPatternAssets GetPatternAssets(ItemPetType type, PetPattern pattern)
        {
            PetPatternAssets patternAssets = null;

            for (var i = 0; i < patterns.Length; i++)
            {
                if (patterns[i].Type == type)
                {
                    for (var j = 0; j < patterns[i].Assets.Length; j++)
                    {
                        if (patterns[i].Assets[j].Pattern == pattern)
                        {
                            patternAssets = patterns[i].Assets[j];
                            break;
                        }
                    }

                    break;
                }
            }

            return patternAssets;
        }
        #endregion
    }

    [Serializable]
    public class PetVisualSettings
    {
        /// <summary>
        /// Each field defaults to None; whether None has a colour or pattern entry depends on the
        /// serialized tables.
        /// </summary>
        public PetColor Color1 = PetColor.None;
        public PetColor Color2 = PetColor.None;
        public PetPattern Pattern = PetPattern.None;
    }

    [Serializable]
    public class PetColorProperty
    {
        public PetColor ColorType;

        public Color ColorValue;
    }

    [Serializable]
    public class PetPatternProperty
    {
        public ItemPetType Type;

        public PetPatternAssets[] Assets;
    }

    [Serializable]
    public class PetPatternAssets
    {
        public PetPattern Pattern;

        public SVGImporter.SVGAsset Head;

        public SVGImporter.SVGAsset Body;
    }
}
