/*
 * Toothbrush that turns to 90 degrees and shows its second frame while dragged. When it hovers
 * over an animal mouth, the mouth shows its brushing effect and the ToothbrushBrush sound plays.
 * Each hover pushes the sound's stop 0.1 s later, so the sound lasts as long as hover calls keep
 * coming less than 0.1 s apart. Drag end stops it at once.
 */
using UnityEngine;
using DG.Tweening;
using SVGImporter;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1ToothBursh : DRATEREX.Town.Core.ItemDraggable
    {
        [SerializeField] private SVGFrameAnimator frame;

        private Tween tween;
        int soundID = -1;
        Vector3 rotateEulerAngles = new Vector3(0, 0, 90);

        #region MAIN_LOGIC
        protected override void OnHoveringOverArea(DRATEREX.Town.Core.ActionArea area)
        {
            base.OnHoveringOverArea(area);

            if (area is DRATEREX.Town.Core.ActionAreaAnimalMouth)
            {
                var currentArea = area as DRATEREX.Town.Core.ActionAreaAnimalMouth;
                currentArea.ToggleToothBrushEffect(true);

                // soundID -1 means no brush sound is playing, so repeated hovers start it only
                // once.
                if (soundID == -1)
                {
                    soundID = DRATEREX.Town.Core.ItemSoundManager.Instance.PlayCustomItemSound("ToothbrushBrush", transform, false);
                }

                CancelInvoke("StopBrushSound");
                Invoke("StopBrushSound", 0.1f);
            }
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            if (!IsWrapped())
            {
                frame.frameIndex = 1;
                // Unity's Vector3 equality allows a tiny tolerance, so an angle already reached
                // counts as equal and no tween is started.
                if (transform.localEulerAngles != rotateEulerAngles)
                {
                    TryKillTweener();
                    tween = transform.DOLocalRotate(rotateEulerAngles, 0.1f);
                }
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();

            if (!IsWrapped())
            {
                frame.frameIndex = 0;
                TryKillTweener();
                tween = transform.DOLocalRotate(Vector3.zero, 0.1f);

                // The pending delayed stop is dropped and the sound stops right away.
                CancelInvoke("StopBrushSound");
                StopBrushSound();
            }
        }

        void StopBrushSound()
        {
            if (soundID != -1)
            {
                DRATEREX.Town.Core.ItemSoundManager.Instance.StopCustomItemSound(soundID);
                soundID = -1;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            TryKillTweener();
        }

        void TryKillTweener()
        {
            if (tween != null && tween.IsActive())
            {
                tween.Kill();
            }
        }
        #endregion
    }
}
