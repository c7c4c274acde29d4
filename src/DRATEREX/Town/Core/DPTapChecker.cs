/*
 * Turns touch and release events from a DPRaycastReceiver into tap events. It tracks one finger at
 * a time from its first touch, and when that same finger releases close enough in world space and
 * soon enough, it raises OnTap with the finger id. Setup must run once, either from Start or by
 * the caller when setupOnStart is false.
 */
using System;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class TapInfo
    {
        public int FingerID; 
        public TapInfo(int fingerID)
        {
            FingerID = fingerID;
        }
    }
    
    public class DPTapChecker : MonoBehaviour
    {
        public Action<TapInfo> OnTap;
        
        [SerializeField]
        private DPRaycastReceiver receiver;
        [SerializeField]
        private bool setupOnStart = true;

        public float CheckTapDistance { get { return checkTapDistance; } }
        [SerializeField]
        private float checkTapDistance = 0.3f;
        [SerializeField]
        private float checkTapTime = 0.3f;
        private bool initialized;
        private int? fingerId;
        private Vector2 startPosition;
        private float startTouchTime;
        
        private void Start()
        {
            if (setupOnStart)
            {
                Setup();
            }
        }

        public void Setup()
        {
            // initialized is set even when no receiver is found, so a failed Setup is not retried.
            if (!initialized)
            {
                if (receiver == null)
                {
                    receiver = GetComponentInChildren<DPRaycastReceiver>();
                }

                if (receiver != null)
                {
                    receiver.OnTouch += HandleOnTouch;
                    receiver.OnRelease += HandleOnRelease;
                }
                else
                {
                    Debug.LogError("DPTapChecker: no DPRaycastReceiver found under " + gameObject.name);
                }

                initialized = true;
            }
        }

        private void HandleOnTouch(DPRaycastHit touch)
        {
            // While a finger is tracked, touches from other fingers are ignored.
            if(!fingerId.HasValue)
            {
                fingerId = touch.touch.fingerId;
                startPosition = touch.worldPosition;
                startTouchTime = Time.time;
            }
        }

        private void HandleOnRelease(DPRaycastHit touch)
        {
            if (fingerId.HasValue && fingerId.Value == touch.touch.fingerId)
            {
                if (IsTap(touch.worldPosition))
                {
                    SendTapEvent();
                }
                fingerId = null;
            }
        }

        private bool IsTap(Vector2 releasePosition)
        {
            
            // Both limits are strict. With the defaults, a release 0.2 units away after 0.1 s
            // gives 0.04 < 0.09 and 0.1 < 0.3, so it counts as a tap.
            return (releasePosition - startPosition).sqrMagnitude < checkTapDistance * checkTapDistance && 
                   Time.time - startTouchTime < checkTapTime;
        }

        private void SendTapEvent()
        {
            if (OnTap != null)
            {
                // fingerId is still set here because HandleOnRelease clears it only after
                // SendTapEvent returns.
                OnTap(new TapInfo(fingerId.Value));
            }
        }
    }
}
