/*
 * Rings the clock a short moment after a drag starts. It plays the animation, the particles and
 * the first custom sound, then stops them when that sound's first clip would end.
 */
using DG.Tweening;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1AlramClock : Core.ItemDraggable
    {
        [SerializeField] private new Animation animation;
        [SerializeField] private EffectController particle;
        int soundID = -1;

        #region INITIALIZATION
        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            if (!EffectManager.IsWrapped)
            {
                // Cancelling first means drag starts closer than 0.2 s apart schedule one ring,
                // not several. Invoke finds methods by name, so renaming PlayAnimation or
                // StopAnimation breaks these calls.
                CancelInvoke("PlayAnimation");
                Invoke("PlayAnimation", 0.2f);
            }
        }

        private void PlayAnimation()
        {
            if (!animation.isPlaying)
            {
                animation.Play();
                particle.Play(0);
                soundID = DRATEREX.Town.Core.ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, transform, true);

                Invoke("StopAnimation", customSounds[0].audioClips[0].length);
            }
        }

        private void StopAnimation()
        {
            animation.Stop();
            particle.Stop();
            // Stopping mid-animation can leave the clock tilted, so its rotation is set back to
            // zero.
            animation.transform.localEulerAngles = Vector3.zero;
            soundID = -1;
        }

        void OnDisable()
        {
            // Stops a ring still sounding when the clock is disabled before StopAnimation ran.
            if(soundID != -1)
            {
                DRATEREX.Town.Core.ItemSoundManager.Instance.StopCustomItemSound(soundID);
            }
        }
        #endregion
    }
}
