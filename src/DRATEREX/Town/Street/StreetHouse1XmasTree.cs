/*
 * Christmas tree that plays a star or ball sound when one of its decorations is attached to it.
 * Sounds stay off until LocalSceneManager reports the scene initialized and go off again on Reset,
 * so attachments made before that event are silent. Attaching to the bottom area never plays a
 * sound.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1XmasTree : DRATEREX.Town.Core.ItemDraggable
    {
        #region VARIABLE_DECLARATION
        [SerializeField] private Core.ItemDraggable[] stars;
        [SerializeField] private Core.ItemDraggable[] balls;

        Core.ActionAreaAttach bottomArea;
        bool isCanPlaySound;
        #endregion

        #region INITIALIZATION
        public override void Initialize()
        {
            base.Initialize();

            DRATEREX.Town.Core.LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            DRATEREX.Town.Core.LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;

            // Expects the sixth owned area to be an ActionAreaAttach. Any other type makes this
            // cast throw.
            bottomArea = (DRATEREX.Town.Core.ActionAreaAttach)ownedAreas[5];
        }

        void OnSceneInitialized()
        {
            isCanPlaySound = true;
        }

        public override void Reset()
        {
            base.Reset();

            isCanPlaySound = false;
        }
        #endregion

        #region UPDATE
        protected override void OnItemAttachedToOwnedArea(Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            // Wrapped items attach silently too.
            if (area != bottomArea && isCanPlaySound && !item.IsWrapped())
            {
                PlayItemPositionedSound(item);
            }
        }

        void PlayItemPositionedSound(DRATEREX.Town.Core.ItemDraggable item)
        {
            // Matching is by ItemId and stars are checked first, so an item found in both lists
            // plays only the star sound. An item in neither list plays nothing.
            foreach (DRATEREX.Town.Core.ItemDraggable x in stars)
            {
                if (item.ItemId == x.ItemId)
                {
                    DRATEREX.Town.Core.ItemSoundManager.Instance.PlayCustomItemSound("ChristmasStar", this.transform, true);
                    return;
                }
            }

            foreach (DRATEREX.Town.Core.ItemDraggable x in balls)
            {
                if (item.ItemId == x.ItemId)
                {
                    DRATEREX.Town.Core.ItemSoundManager.Instance.PlayCustomItemSound("ChristmasBall", this.transform, true);
                    return;
                }
            }
        }
        #endregion
    }
}
