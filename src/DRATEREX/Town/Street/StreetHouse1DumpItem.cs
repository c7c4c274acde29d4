/*
 * Base for items that tilt and pour while dragged. Drag start rotates the model to a 45 degree
 * pouring angle and plays the particle, and drag end and Reset snap it back upright and stop the
 * particle. The tween field is shared with subclasses, and every rotation first kills the running
 * tween so two rotations never fight over the model.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1DumpItem : DRATEREX.Town.Core.ItemDraggable
    {
        [SerializeField] protected Core.EffectController particle;
        [SerializeField] protected Transform model;
        /// <summary>
        /// Sign of the tilt: 1 gives 45 degrees about z, and -1 gives -45 degrees.
        /// </summary>
        [SerializeField] protected int direction = 1;
        [SerializeField] protected float roateTime = 0.3f;

        protected Tweener tween;

        #region INITITALIZE
        protected override void OnDestroy()
        {
            base.OnDestroy();

            StopRoateTween();
        }

        public override void Reset()
        {
            base.Reset();


            RotateToDefault(false);
        }
        #endregion

        #region MAIN_LOGIC
        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            RotateToPouring();
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            // Called with no argument, so the model snaps upright instead of tweening.
            RotateToDefault();

            base.HandleOnDragEndSpecificActions();
        }

        protected virtual void RotateToPouring()
        {
            if(EffectManager.IsWrapped)
            {
                return;
            }
            
            StopRoateTween();

            tween = model.DOLocalRotate(new Vector3(0f, 0f, direction * 45), roateTime);
            // particle is optional, and both pouring and the reset check it for null.
            if (particle != null)
            {
                particle.Play();
            }
        }

        protected virtual void RotateToDefault(bool withTween = false)
        {
            StopRoateTween();

            if (withTween)
            {
                tween = model.DOLocalRotate(Vector3.zero, roateTime);
            }
            else
            {
                model.localEulerAngles = Vector3.zero;
            }

            if (particle != null)
            {
                particle.Stop();
            }
        }

        void StopRoateTween()
        {
            if (tween != null && tween.IsActive())
            {
                tween.Kill();
            }
        }
        #endregion
    }
}
