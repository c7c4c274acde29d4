/*
 * Lets the player drag a shovel and dig with it. When a drag starts, the shovel is reparented to
 * the drag plane and its model tilts 45 degrees. When the drag ends, the shovel snaps upright and
 * tweens back to its stored origin, then returns to its original parent once the move completes.
 * On each drag update it raycasts forward from the dig point. Over an ActionArea named DigArea
 * outside its own hierarchy, it plays the dig animation and sound and pauses dragging for the
 * clip's length, then sends DigSpotByShovel with the PlantSlot above that area. Initialize must
 * run first, because it subscribes to the DPDrag events and records the return position and
 * parent.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class PlantShovel : ObjectInitializer, IDPRaycastReceiverSortingProxy, ICameraBlocker
    {
        [SerializeField] private string soundName;
        [SerializeField] protected Transform model;
        [SerializeField] private Transform digPosition;
        [SerializeField] private Transform dragPlaneTrans;
        [SerializeField] private Transform originalrans;
        [SerializeField] private int relativeOrder;
        /// <summary>
        /// Sign multiplier for the pouring tilt: the model rotates to direction * 45 degrees on z,
        /// so 1 gives +45 and -1 gives -45.
        /// </summary>
        [SerializeField] protected int direction = 1;
        [SerializeField] protected float roateTime = 0.3f;
        [SerializeField]  private LayerMask raycastMask = ~0;

        protected Tweener tween;

        private Animation mDigAnimation;
        private DPDrag mDrag;
        private IDPRaycastReceiverSortingProxy sortingProxy;
        private Vector3 originalPosition;
        private Transform originalparentTrans;
        private int soundID = -1;
        /// <summary>
        /// Out target of the forward raycast, refilled on every drag update.
        /// </summary>
        private System.Collections.Generic.List<ActionArea> draggingHooverTriggers;

        public override void Initialize()
        {
            base.Initialize();
            // The search starts at the parent, so this object's own proxy implementation is never
            // returned; otherwise the sorting methods below would call themselves.
            sortingProxy = transform.parent.GetComponentInParent<IDPRaycastReceiverSortingProxy>();
            mDigAnimation = GetComponent<Animation>();
            mDrag = GetComponent<DPDrag>();
            if (mDrag)
            {
                mDrag.OnDragEnd += OnDragEnd;
                mDrag.OnDragging += OnDragging;
                mDrag.OnDragStart += OnDragStart;
            }

            // The return point is read once here, so later moves of originalrans do not change
            // where the shovel goes back to.
            originalPosition = originalrans.position;
            originalparentTrans = transform.parent;
        }

        protected void OnDestroy()
        {
            StopRoateTween();
            if (mDrag)
            {
                mDrag.OnDragEnd -= OnDragEnd;
                mDrag.OnDragging -= OnDragging;
                mDrag.OnDragStart -= OnDragStart;
            }
        }
        int IDPRaycastReceiverSortingProxy.GetSortingLayerValue()
        {
            return sortingProxy == null ? 0 : sortingProxy.GetSortingLayerValue();
        }

        int IDPRaycastReceiverSortingProxy.GetOrderInLayer()
        {
            // Order is relative to the parent proxy: parent order 10 with relativeOrder 2 gives
            // 12. Without a proxy the result is 0 whatever relativeOrder is.
            return sortingProxy == null ? 0 : sortingProxy.GetOrderInLayer() + relativeOrder;
        }

        private void OnDragStart(DPDrag drag)
        {
            // Kills a still-running return tween so its OnComplete cannot reparent the shovel back
            // in the middle of a new drag.
            transform.DOKill();
            // worldPositionStays true keeps the shovel in place on screen while it changes parent.
            transform.SetParent(dragPlaneTrans, true);

            HandleOnDragStartSpecificActions();
        }

        private void OnDragEnd(DPDrag drag)
        {
            transform.DOMove(originalPosition, 0.5f).OnComplete(DOMoveComplete);
            HandleOnDragEndSpecificActions();
        }

        private void OnDragging(DPDrag drag)
        {
            if (SortedRaycaster.RaycastForwardUnsorted(digPosition.position, raycastMask, out draggingHooverTriggers))
            {
                foreach (var area in draggingHooverTriggers )
                {
                    // Areas inside the shovel's own hierarchy are skipped so it cannot trigger
                    // itself.
                    if(!IsParentOf(area.transform) )
                         OnHoveringOverArea(area);
                }
            }
        }

        private bool IsParentOf(Transform obj)
        {
            return obj.IsChildOf(this.transform);
        }
        private void HandleOnDragStartSpecificActions()
        {
            RotateToPouring();
        }

        private void HandleOnDragEndSpecificActions()
        {
            RotateToDefault();
        }

        private void RotateToPouring()
        {
            StopRoateTween();
            tween = model.DOLocalRotate(new Vector3(0, 0, direction * 45), roateTime);
        }

        private void RotateToDefault(bool withTween = false)
        {
            StopRoateTween();
            if (withTween)
            {
                tween = model.DOLocalRotate(Vector3.zero, roateTime);
            }
            else
            {
                // Snaps instantly; only withTween animates, and the drag-end path uses the default
                // false.
                model.localEulerAngles = Vector3.zero;
            }
        }

        private void StopRoateTween()
        {
            if (tween != null && tween.IsActive())
            {
                tween.Kill();
            }
        }

        private void DOMoveComplete()
        {
            transform.DOKill();
            // Runs after the return move, so worldPositionStays leaves the shovel at
            // originalPosition under its old parent.
            transform.SetParent(originalparentTrans, true);
        }
        private void OnHoveringOverArea(ActionArea area)
        {
            if (area.name.Equals("DigArea"))
            {
                mDigAnimation.Play("PlantShovelDig");
                PlaySound();
                // Dragging stays disabled until DelayShowPlantSlot re-enables it after the dig
                // clip's length.
                mDrag.enabled = false;
                StartCoroutine(DelayShowPlantSlot(area, mDigAnimation["PlantShovelDig"].length));
            }
        }

        private System.Collections.IEnumerator DelayShowPlantSlot(ActionArea area, float time)
        {
            yield return new WaitForSeconds(time);

            mDrag.enabled = true;

            // Expects DigArea to sit two levels below a PlantSlot. If none is found there,
            // dragging still resumes but no event is sent.
            PlantSlot mPlantSlot = area.transform.parent.parent.GetComponent<PlantSlot>();
            if (mPlantSlot != null)
            {
                TSingleton<EventManager>.instance.SendEvent<PlantSlot>(EventDefineEnum.DigSpotByShovel, mPlantSlot);
            }
        }

        private void PlaySound()
        {
            if (LocalSceneManager.Instance.SoundPlayer != null)
            {
                // Stops the previous dig sound by its id (-1 before the first play) so repeated
                // digs do not overlap.
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
                soundID = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
            }
        }
    }
}
