/*
 * Phone that rings when tapped: the first tap plays the particle, shows the screen effect and
 * starts the Phone sound, and the next tap stops all three. Wrapping through EffectManager also
 * switches it off. isOn and soundID track whether it is ringing.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1Phone : DRATEREX.Town.Core.ItemDraggable
    {
        [SerializeField] DRATEREX.Town.Core.EffectController particleEffect;
        [SerializeField] GameObject onScreenEffect;

        bool isOn;
        int soundID = -1;

        public override void Initialize()
        {
            base.Initialize();

            if(Application.isPlaying)
            {
                // Removing before adding keeps a second Initialize from subscribing the handler
                // twice. Outside play mode nothing is subscribed.
                EffectManager.OnWrapEffectToggled -= OnWrapEffectToggled;
                EffectManager.OnWrapEffectToggled += OnWrapEffectToggled;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (EffectManager != null)
            {
                EffectManager.OnWrapEffectToggled -= OnWrapEffectToggled;
            }
        }

        private void OnWrapEffectToggled(bool isWrapped)
        {
            if(isWrapped)
            {
                SetOff();
            }
        }

        //Only on tap
        protected override void OnItemTap()
        {
            // A wrapped phone ignores taps for ringing, but base.OnItemTap still runs.
            if(!IsWrapped())
            {
                ToggleState();
            }

            base.OnItemTap();

        }

        void ToggleState()
        {
            if (isOn)
            {
                SetOff();
            }
            else
            {
                SetOn();
            }
        }

        void SetOn()
        {
            particleEffect.Play();
            onScreenEffect.SetActive(true);
            soundID = DRATEREX.Town.Core.ItemSoundManager.Instance.PlayCustomItemSound("Phone", transform, true);
            isOn = true;
        }

        void SetOff()
        {
            particleEffect.Stop();
            onScreenEffect.SetActive(false);
            DRATEREX.Town.Core.ItemSoundManager.Instance.StopCustomItemSound(soundID);
            soundID = -1;
            isOn = false;
        }
    }
}
