/*
 * Runs a draggable toy ball whose look depends on its ball type and a clicked flag. A tap marks it
 * clicked, SetToUnClicked reverts it, and every change reloads the SVG through ToyBallManager:
 * clicked shows svg1, unclicked svg2. Both the type and the flag round-trip through
 * ToyBallSaveData.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using SVGImporter;
using EasyEditor;

namespace DRATEREX.Town.Street
{
    public class ItemToyBall : ItemDraggable
    {
        [SerializeField] private ToyBallType toyBallType = default;
        [SerializeField] private SVGRenderer visual = default;

        private bool isClicked;

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void OnItemTap()
        {
            base.OnItemTap();

            SetToClicked();
        }

        /// <summary>
        /// Unity calls this in the editor when inspector values change, so a new ball type shows at
        /// once. It reaches ToyBallManager, which loads its asset on first use.
        /// </summary>
        public void OnValidate()
        {
            UpdateVisual();
        }

        public void SetToClicked()
        {
            isClicked = true;
            UpdateVisual();
        }

        public void SetToUnClicked()
        {
            isClicked = false;
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            // A type with no entry in ToyBallManager yields an empty ToyBallSVG, so the renderer
            // gets a null asset.
            visual.vectorGraphics = !isClicked ? ToyBallManager.GetVisual(toyBallType).svg2 : ToyBallManager.GetVisual(toyBallType).svg1;
        }

        /// <summary>
        /// Restores the type before the flag and redraws; the cast throws for any record that is
        /// not a ToyBallSaveData.
        /// </summary>
        public override void ApplySaveData( SaveData data)
        {
            base.ApplySaveData(data);

            var _data = ( ToyBallSaveData)data;

            toyBallType = _data.toyBallType;
            isClicked = _data.isClicked;

            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            ToyBallSaveData data = new ToyBallSaveData((ItemSaveData)base.GetSaveData());

            data.toyBallType = toyBallType;
            data.isClicked = isClicked;

            return data;
        }
    }
}
