/*
 * Asset holding one pet type's SVG parts, face variants, poop graphic and attachment offsets,
 * which PetVisual reads through PetVisualManager. Faces are looked up by face type in a list, and
 * body parts through a switch over ItemPetBodyPart. The two head-height fields become nullable
 * overrides, where zero means no override.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    [CreateAssetMenu]
    public class PetSVGs : ScriptableObject
    {
        [SerializeField] private ItemPetType petType;

        /// <summary>
        /// Each face type should appear once; GetFace returns the first entry whose type matches.
        /// </summary>
        [SerializeField] private List<PetFace> face;

        [Space(10f)]
        [SerializeField] private SVGImporter.SVGAsset head;
        [SerializeField] private SVGImporter.SVGAsset extraHead;
        [SerializeField] private SVGImporter.SVGAsset body;
        [SerializeField] private SVGImporter.SVGAsset extraBody;

        [SerializeField] private SVGImporter.SVGAsset poop;

        /// <summary>
        /// PetVisual uses these at play time as the local Y of the hat, glasses, neck and mouth
        /// attach points.
        /// </summary>
        [SerializeField] private float hatOffset;
        [SerializeField] private float glassesOffset;
        [SerializeField] private float neckOffset;
        [SerializeField] private float mouthOffset;
        /// <summary>
        /// Copied whole into the poop attach point's local position, unlike the other offsets,
        /// which only set Y.
        /// </summary>
        [SerializeField] private Vector3 poopHoleOffset;

        [Tooltip("won't work if set to 0")]
        [SerializeField] private float overrideHeadHeight;
        [Tooltip("won't work if set to 0")]
        [SerializeField] private float overrideHeadSleepHeight;

        /// <summary>
        /// When true, PetVisual parents the neck attach point to the head transform, so the
        /// necklace follows the head as it moves between awake and sleep heights.
        /// </summary>
        [SerializeField] private bool necklaceAttachToHead;

        public ItemPetType PetType
        {
            get
            {
                return petType;
            }
        }

        public SVGImporter.SVGAsset GetFace(ItemPetFaceType faceType)
        {
            return face.Find(f => f.type == faceType).SVG;
        }

        public SVGImporter.SVGAsset GetPoop()
        {
            return poop;
        }

        /// <summary>
        /// Any part value the switch does not list yields null.
        /// </summary>
        public SVGImporter.SVGAsset GetBodyPart(ItemPetBodyPart partType)
        {
            SVGImporter.SVGAsset asset = null;
            switch (partType)
            {
                case ItemPetBodyPart.Body:
                    asset = body;
                    break;
                case ItemPetBodyPart.Head:
                    asset = head;
                    break;
                case ItemPetBodyPart.ExtraHead:
                    asset = extraHead;
                    break;
                case ItemPetBodyPart.ExtraBody:
                    asset = extraBody;
                    break;
            }
            return asset;
        }

        public float HatOffset
        {
            get
            {
                return hatOffset;
            }
        }

        public float GlassesOffset
        {
            get
            {
                return glassesOffset;
            }
        }

        public float NeckOffset
        {
            get
            {
                return neckOffset;
            }
        }

        public float MouthOffset
        {
            get
            {
                return mouthOffset;
            }
        }

        public Vector3 PoopHoleOffset
        {
            get
            {
                return poopHoleOffset;
            }
        }

        /// <summary>
        /// Maps a serialized 0 to null, so PetVisual falls back to its default awake height of
        /// 1.03; a value of 0.8 comes back as 0.8.
        /// </summary>
        public float? OverrideHeadHeight
        {
            get
            {
                float? override_ = null;
                if (overrideHeadHeight != 0f)
                {
                    override_ = overrideHeadHeight;
                }
                return override_;
            }
        }

        /// <summary>
        /// Same zero-means-none rule; null here makes PetVisual use its default sleep height of
        /// 0.2.
        /// </summary>
        public float? OverrideHeadSleepHeight
        {
            get
            {
                float? override_ = null;
                if (overrideHeadSleepHeight != 0f)
                {
                    override_ = overrideHeadSleepHeight;
                }
                return override_;
            }
        }

        public bool NecklaceAttachToHead
        {
            get
            {
                return necklaceAttachToHead;
            }
        }

        [Serializable]
        public class PetFace
        {
            public ItemPetFaceType type;
            public SVGImporter.SVGAsset SVG;
        }
    }
}
