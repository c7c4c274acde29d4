/*
 * Exposes a play button as an OnButtonTouched event, raised for each touch its DPRaycastReceiver
 * reports. EnableButton and DisableButton only switch its Collider2D on or off.
 */
using System;
using ZenvoRix;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DRATEREX.Town.Core
{
    public class StartScenePlayButton : MonoBehaviour, IInitializeable
    {
        public event Action OnButtonTouched;
        
        [SerializeField]
        private DPRaycastReceiver buttonReceiver;
        [SerializeField]
        private Collider2D buttonCollider;

        public void Initialize()
        {
            // Unsubscribing first means repeated Initialize calls leave a single handler.
            buttonReceiver.OnTouch -= HandleOnTouch;
            buttonReceiver.OnTouch += HandleOnTouch;
        }

        private void HandleOnTouch(DPRaycastHit touch)
        {
            if (OnButtonTouched != null)
                OnButtonTouched();
        }

        public void EnableButton()
        {
            buttonCollider.enabled = true;
        }

        public void DisableButton()
        {
            buttonCollider.enabled = false;
        }
    }
}
