/*
 * Restarts the globe's animator and plays the tapSound sound at its transform whenever its raycast
 * receiver reports a touch. Touches that arrive while the globe is wrapped or not Active are
 * ignored.
 */
using DG.Tweening;
using UnityEngine;
using ZenvoRix;

namespace DRATEREX.Town.Street
{
    public class SchoolWorldGlobe : DRATEREX.Town.Core.ItemDraggable
    {
        [SerializeField]
        DRATEREX.Town.Core.StreetSVGAnimator mAnimator;
        [SerializeField]
        ZenvoRix.DPRaycastReceiver mReceiver;

        [SerializeField]
        string tapSound;

        int soundID = -1;

        public override void Initialize()
        {
            base.Initialize();

            mReceiver.OnTouch += PlayAnimation;
        }

        /// <summary>
        /// Removes the touch handler so the receiver stops calling into a destroyed globe.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            mReceiver.OnTouch -= PlayAnimation;
        }
        void PlayAnimation(DPRaycastHit touch)
        {
            if (!IsWrapped() && currentState == DRATEREX.Town.Core.ObjectState.Active)
            {
                mAnimator.Restart();

                PlaySound();
            }
        }

        void PlaySound()
        {
            Core.ItemSoundManager.Instance.PlayCustomItemSound(tapSound, transform, true);
        }
    }
}
