/*
 * Runs a draggable toothbrush item that becomes clicked on its first allowed tap. The click swaps
 * the normal renderers for a clicked SVG and plays particles and a sound. Once clicked, dragging
 * tilts the brush to 90 degrees and shows animation frame 1. Hovering over an animal mouth turns
 * on the brushing effect and keeps a brush sound going. That sound stops 0.1 s after the last
 * mouth hover, or at once on drag end. The clicked flag is saved through ToothbrushSaveData.
 * ToothbrushWatcher can block clicks through SetClickable.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Street
{
    public class ItemToothbrush : ItemDraggable
    {
        [SerializeField] private SVGRenderer svgClicked = default;
        [SerializeField] private SimpleParticlePlayer simpleParticlePlayer = default;
        /// <summary>
        /// Set by SetToClicked and otherwise changed only by ApplySaveData. It drives the visuals,
        /// the drag pose and brushing.
        /// </summary>
        private bool isClicked = false;
        [SerializeField] private SVGFrameAnimator frame = default;
        private Tweener tweener;
        /// <summary>
        /// ToothbrushWatcher clears this while the brush sits in an attach area, which makes
        /// SetToClicked return early.
        /// </summary>
        private bool isClickable = true;

        /// <summary>
        /// Id of the running brush sound, or -1 when there is none. StopBrushSound resets it, so
        /// the next mouth hover can start the sound again.
        /// </summary>
        private int soundID = -1;

        /// <summary>
        /// Pending delayed StopBrushSound call. Each mouth hover replaces it, so the sound stops
        /// only after 0.1 s without hovering.
        /// </summary>
        private IEnumerator invokeIEnumerator;

        private Vector3 rotateEulerAngles = new Vector3(0, 0, 90);

        /// <summary>
        /// A wrapped brush skips the click, but the base tap handling still runs.
        /// </summary>
        protected override void OnItemTap()
        {
            if (!IsWrapped())
                SetToClicked();

            base.OnItemTap();
        }

        public void SetClickable(bool clickable)
        {
            isClickable = clickable;
        }

        /// <summary>
        /// Takes effect at most once. A repeat call, or any call while not clickable, returns
        /// early. It plays customSounds[0], so that entry must exist.
        /// </summary>
        public void SetToClicked()
        {
            if (isClicked || !isClickable)
                return;

            isClicked = true;
            UpdateVisual();
            simpleParticlePlayer.Play();
            ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, transform, true);
        }

        /// <summary>
        /// Shows either the normal renderers or the clicked SVG, never both. It does nothing while
        /// wrapped or in InActiveAndHiding, so ToggleObject calls it again after each state change.
        /// </summary>
        private void UpdateVisual()
        {
            if (IsWrapped() || currentState == ObjectState.InActiveAndHiding)
                return;

            foreach (var renderer in sortedRendererController.Renderers)
                renderer.gameObject.SetActive(!isClicked);

            svgClicked.gameObject.SetActive(isClicked);
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);

            UpdateVisual();
        }

        /// <summary>
        /// Raycasts from every extra raycast transform and then from the main one; wrapped brushes
        /// trigger no hover at all.
        /// </summary>
        protected override void TriggerHooverAreas()
        {
            if (IsWrapped())
                return;

            foreach (Transform raycastTransform in raycastTransforms)
                TriggerHoover(raycastTransform);

            TriggerHoover(this.raycastTransform);
        }

        /// <summary>
        /// Splits the work by area kind: mouth areas react only to rays from the extra transforms,
        /// and all other areas only to the main transform's ray. Each remaining area gets
        /// OnItemHovering and then this item's own hover handling.
        /// </summary>
        private void TriggerHoover(Transform original)
        {
            if (SortedRaycaster.RaycastForwardUnsorted((Vector2)original.position, raycastMask, out List<ActionArea> areas))
            {
                foreach (var area in areas)
                {
                    if (area is ActionAreaAnimalMouth)
                    {
                        if (original == this.raycastTransform)
                            continue;
                    }
                    else
                    {
                        if (raycastTransforms.Contains(original))
                            continue;
                    }

                    // Skips the slot the item already occupies and any area that rejects this
                    // item.
                    if (IsOwnSlot(area) || !area.CanItemTriggerHooverArea(this))
                        continue;

                    area.OnItemHovering(this);
                    OnHoveringOverArea(area);
                }
            }
        }

        /// <summary>
        /// Only a clicked brush over a mouth brushes. Each hover restarts a 0.1 s stop timer. For
        /// example, hovers every frame at 60 fps arrive about 0.017 s apart, so the sound keeps
        /// playing until hovering ends.
        /// </summary>
        protected override void OnHoveringOverArea( ActionArea area)
        {
            base.OnHoveringOverArea(area);

            if (isClicked)
            {
                if (area is ActionAreaAnimalMouth)
                {
                    ((ActionAreaAnimalMouth)area).ToggleToothBrushEffect(true);

                    // Starts the sound only when none is running, so repeated hovers never stack
                    // copies.
                    if (soundID == -1)
                        soundID = ItemSoundManager.Instance.PlayCustomItemSound("ToothbrushBrush", transform, false);

                    this.StopIEnumerator(invokeIEnumerator);
                    invokeIEnumerator = this.Invoke(() => StopBrushSound(), 0.1f);
                }
            }
        }

        /// <summary>
        /// Expects a ToothbrushSaveData; any other SaveData type makes the cast throw.
        /// </summary>
        public override void ApplySaveData( SaveData data)
        {
            base.ApplySaveData(data);

            var _data = ( ToothbrushSaveData)data;

            isClicked = _data.isClicked;

            UpdateVisual();
        }

        /// <summary>
        /// Wraps the base item record in a ToothbrushSaveData and adds the clicked flag.
        /// </summary>
        public override SaveData GetSaveData()
        {
            ToothbrushSaveData data = new ToothbrushSaveData((ItemSaveData)base.GetSaveData());

            data.isClicked = isClicked;

            return data;
        }

        /// <summary>
        /// Only a clicked, unwrapped brush changes pose. Any running tween is killed first so two
        /// rotations never overlap, and the rotation is skipped when the brush already sits at 90
        /// degrees.
        /// </summary>
        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            if (!isClicked || IsWrapped())
                return;

            frame.frameIndex = 1;
            TryKillTweener();
            if (transform.localEulerAngles != rotateEulerAngles)
                tweener = transform.DOLocalRotate(rotateEulerAngles, 0.1f);
        }

        /// <summary>
        /// Reverses the drag pose: frame 0 and a 0.1 s rotation back to zero. It also cancels the
        /// pending delayed stop and stops the brush sound at once.
        /// </summary>
        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();

            if (!isClicked || IsWrapped())
                return;

            frame.frameIndex = 0;
            TryKillTweener();
            tweener = transform.DOLocalRotate(Vector3.zero, 0.1f);
            this.StopIEnumerator(invokeIEnumerator);
            StopBrushSound();
        }

        private void StopBrushSound()
        {
            if (soundID != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
                soundID = -1;
            }
        }

        /// <summary>
        /// Kills the tween only if it is still active.
        /// </summary>
        private void TryKillTweener()
        {
            if (tweener != null && tweener.IsActive())
                tweener.Kill();
        }

        /// <summary>
        /// Kills the rotation tween so it stops driving this transform after destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            TryKillTweener();
        }
    }

    /// <summary>
    /// Item save record plus the clicked flag. The constructor copies identity, item, location,
    /// default location, position and effect data from the base record.
    /// </summary>
    public class ToothbrushSaveData : ItemSaveData
    {
        public bool isClicked;

        public ToothbrushSaveData(ItemSaveData baseData) : base(baseData)
        {
            this.UniqueId = baseData.UniqueId;
            this.ItemId = baseData.ItemId;
            this.LocationId = baseData.LocationId;
            this.DefaultLocationId = baseData.DefaultLocationId;
            this.Position = baseData.Position;
            this.EffectSaveData = baseData.EffectSaveData;
        }
    }
}
