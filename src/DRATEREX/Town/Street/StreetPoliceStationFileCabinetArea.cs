/*
 * A file-cabinet drawer area. Opening slides its cover down 1.33 units and closing slides it back,
 * with a sound each way. The area is Active, with its linker collider enabled, only while open. It
 * is hidden once a close finishes. The drawer refuses items while its upperDrawer is open, and
 * touches are ignored while the slide runs.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetPoliceStationFileCabinetArea : ActionAreaAttach
    {
        [SerializeField]
        private Transform cover;
        [SerializeField]
        private BoxCollider2D linker;
        [SerializeField]
        private StreetPoliceStationFileCabinetArea upperDrawer;
        private bool isOpen;
        public bool IsOpen { get { return isOpen; } }
        private Tweener tween;

        private float moveInY;
        private float moveOutY;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (tween != null)
            {
                tween.Kill();
            }

            ToggleArea(ObjectState.InActiveAndHiding);
        }

        public override void Initialize()
        {
            base.Initialize();

            moveInY = transform.position.y;
            // Both positions are measured from this area's own Y. Example: at Y 3.0, the cover
            // opens to 1.67.
            moveOutY = moveInY - 1.33f;

            ToggleArea(ObjectState.InActiveAndHiding);
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            if (upperDrawer != null && upperDrawer.isOpen)
            {
                return false;
            }

            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public void OnTouch()
        {
            if (tween != null && tween.IsActive())
            {
                return;
            }

            isOpen = !isOpen;
            // The state changes before the tween starts, so a closing drawer stops accepting items
            // at once but stays visible until the move completes.
            ToggleArea(isOpen ? ObjectState.Active : ObjectState.InActive);
            tween = cover.DOMoveY(!isOpen ? moveInY : moveOutY, 0.5f);
            tween.OnComplete(delegate () {
                OnMoveComplete();
            });
            LocalSceneManager.Instance.SoundPlayer.Play(!isOpen ? "SFX_Cabinet_Close" : "SFX_Cabinet_Open");
        }

        void OnMoveComplete()
        {
            tween.Kill();
            if (!isOpen)
            {
                ToggleArea(ObjectState.InActiveAndHiding);
            }
        }

        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            base.ToggleArea(state, withChildren);
            // Only Active enables the linker; InActive and InActiveAndHiding both disable it.
            linker.enabled = state == ObjectState.Active ? true : false;
        }
    }
}
