/*
 * Shaker that tilts to 145 degrees over 0.3 s and pours while dragged, and tilts back over 0.3 s
 * when the drag ends. soundID is null while no shake sound plays, which keeps RotateToPouring from
 * starting a second sound and RotateToDefault from stopping one twice.
 */
using DG.Tweening;
using UnityEngine;
using Core = DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1SaltPepperBottle : Core.ItemDraggable
    {
        #region SERIALIZED_VAR
        [SerializeField]
        private DRATEREX.Town.Core.EffectController particle;

        [SerializeField]
        private Transform model;
        #endregion

        int? soundID;

        #region INITIALIZE
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Stops tilt tweens still running on the model.
            model.DOKill();
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            // Only pouring checks for wrapping. The return to upright on drag end always runs.
            if (!IsWrapped())
            {
                RotateToPouring();
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();

            RotateToDefault();
        }

        // SPECIFIC ACTIONS
        void RotateToPouring()
        {
            // Killing the model's tweens first keeps a return tween from fighting the tilt.
            model.DOKill();
            model.DOLocalRotate(new Vector3(0, 0, 145), 0.3f);
            particle.Play();

            if(!soundID.HasValue)
            {
                soundID = DRATEREX.Town.Core.ItemSoundManager.Instance.PlayCustomItemSound("Pepper", transform, true);
            }
        }

        void RotateToDefault()
        {
            model.DOKill();
            model.DOLocalRotate(Vector3.zero, 0.3f);
            particle.Stop();

            if (soundID.HasValue)
            {
                DRATEREX.Town.Core.ItemSoundManager.Instance.StopCustomItemSound(soundID.Value);
                soundID = null;
            }
        }
        #endregion
    }
}
