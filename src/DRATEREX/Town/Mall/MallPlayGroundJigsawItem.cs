/*
 * Defines a jigsaw piece that takes its SVG image from a serialized table keyed by jigsaw type and
 * saves its type, index and right-position flag through JigsawSaveData. SetDragPlane must run
 * before RestJigsawItem, because a reset scatters the piece to a random point inside the cached
 * DPPlane and then tries to attach it there. A piece marked as right-positioned is left where it
 * is by RestPosition.
 */
using System;
using System.Collections.Generic;

using DRATEREX.Town.Core;

using SVGImporter;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    [Serializable]
    public class JigsawItemType
    {
        public JigsawTypeEnum jigsawType;
        public SVGAsset jigsawSVG;
    }

    /// <summary>
    /// GetSaveData builds this from the base save data and ApplySaveData reads it back, so both
    /// sides handle the same three fields.
    /// </summary>
    public class JigsawSaveData : ItemSaveData
    {
        public JigsawTypeEnum JigsawType;
        public int JigsawIndex;
        public bool RightPosition;
        public JigsawSaveData(ItemSaveData itemData) : base(itemData) { }
    }

    public class MallPlayGroundJigsawItem : ItemDraggable
    {
        [SerializeField] private JigsawTypeEnum jigsawType;

        [SerializeField] private int jigsawIndex;
        public int JigsawIndex { get { return jigsawIndex; } }

        [SerializeField] private SVGRenderer jigsawRenderer;

        [SerializeField] private JigsawItemType[] jigsawItemAsset;

        /// <summary>
        /// Area types handed to TryToAttach after a random reset.
        /// </summary>
        private List<Type> ignoreAreaList = new List<Type>() { typeof(PlayGroundJigsawAreaSlot), typeof(TownTrashbin) };

        private DPPlane cacheDPPlane;

        private bool bRightPosition;

        public override void Initialize()
        {
            base.Initialize();

            SetSVGRenderer();
        }

        public override void SetDragPlane(DPPlane dragPlane)
        {
            base.SetDragPlane(dragPlane);

            cacheDPPlane = dragPlane;
        }

        /// <summary>
        /// Expects a JigsawSaveData; the renderer is refreshed after the fields are set so the
        /// loaded type shows its image.
        /// </summary>
        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            var jigsawData = data as JigsawSaveData;
            jigsawType = jigsawData.JigsawType;
            jigsawIndex = jigsawData.JigsawIndex;
            bRightPosition = jigsawData.RightPosition;
            SetSVGRenderer();
        }

        public override SaveData GetSaveData()
        {
            var data = new JigsawSaveData((ItemSaveData)base.GetSaveData());
            data.JigsawType = jigsawType;
            data.JigsawIndex = jigsawIndex;
            data.RightPosition = bRightPosition;
            return data;
        }

        /// <summary>
        /// Clears the right-position flag before RestPosition, so every reset piece is scattered
        /// even if it had been placed.
        /// </summary>
        public void RestJigsawItem(JigsawTypeEnum mJigsawType)
        {
            jigsawType = mJigsawType;
            SetSVGRenderer();
            bRightPosition = false;

            RestPosition();
        }

        public void SetRightPositionState(bool state)
        {
            bRightPosition = state;
        }

        /// <summary>
        /// Rejects any area that sits under an ItemDraggable, so a piece only attaches to areas not
        /// owned by another item.
        /// </summary>
        public override bool CanAttachArea(ActionArea area)
        {
            if (area.GetComponentInParent<ItemDraggable>() != null)
            {
                return false;
            }

            return base.CanAttachArea(area);
        }

        private void SetSVGRenderer()
        {
            jigsawRenderer.vectorGraphics = FindSVGAssetByJigsawType(jigsawType);
        }

        /// <summary>
        /// Returns the first entry with a matching type; with no match it logs an error and returns
        /// null, leaving the renderer without a graphic.
        /// </summary>
        private SVGAsset FindSVGAssetByJigsawType(JigsawTypeEnum jigsawType)
        {
            for (int i = 0; i < jigsawItemAsset.Length; i++)
            {
                if (jigsawItemAsset[i].jigsawType == jigsawType)
                {
                    return jigsawItemAsset[i].jigsawSVG;
                }
            }

            Debug.LogErrorFormat(" don't find {0} type asset", jigsawType);
            return null;
        }

        private void RestPosition()
        {
            if (bRightPosition)
            {
                return;
            }
            var cachePos = cacheDPPlane.transform.position;
            // Picks a point within the plane's rectangle: for a plane centred at x 0 with width 4,
            // posX falls between -2 and 2.
            var posX = UnityEngine.Random.Range(cachePos.x - cacheDPPlane.width * 0.5f, cachePos.x + cacheDPPlane.width * 0.5f);
            var posY = UnityEngine.Random.Range(cachePos.y - cacheDPPlane.height * 0.5f, cachePos.y + cacheDPPlane.height * 0.5f);
            transform.position = new Vector2(posX, posY);
            TryToAttach(ignoreAreaList, transform.position, true);
        }
    }
}
