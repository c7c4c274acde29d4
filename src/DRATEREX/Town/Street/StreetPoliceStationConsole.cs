/*
 * Drives a police console. Touching the screen or the keyboard starts or pauses the keyboard
 * animation, both gauge pointers, the screen and the console sound together. The hand-shank lever
 * switches both alarms on or off with it. If both alarms end up off while the lever is on, the
 * lever flips back, which keeps lever and alarms in step.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetPoliceStationConsole : SaveableObjectStatic
    {
        [SerializeField]
        GameObject screen;
        [SerializeField]
        StreetSVGAnimator keyboard;
        [SerializeField]
        StreetSVGAnimator handShank;
        [SerializeField]
        StreetPoliceStationPointer leftPointer;
        [SerializeField]
        StreetPoliceStationPointer rightPointer;
        [SerializeField]
        StreetPoliceStationAlarm leftAlarm;
        [SerializeField]
        StreetPoliceStationAlarm rightAlarm;

        public override void Initialize()
        {
            base.Initialize();

            // Both alarms report every state change here, including the changes ToggleHandShank
            // makes itself.
            leftAlarm.onAlarmToggle.AddListener(OnAlarmToggle);
            rightAlarm.onAlarmToggle.AddListener(OnAlarmToggle);
        }

        public void OnScreenTouch()
        {
            OnKeyboardTouch();
        }

        public void OnKeyboardTouch()
        {
            if (keyboard.isPlaying)
            {
                keyboard.Pause();
                leftPointer.Pause();
                rightPointer.Pause();
                screen.SetActive(false);
                LocalSceneManager.Instance.SoundPlayer.Stop("SFX_Console_On", -1f);
            }
            else
            {
                keyboard.Play();
                leftPointer.Play();
                rightPointer.Play();
                screen.SetActive(true);
                LocalSceneManager.Instance.SoundPlayer.Play("SFX_Console_On", transform);
            }
        }

        public void OnHandShankTouch()
        {
            if (!handShank.isPlaying)
            {
                ToggleHandShank();
            }
        }

        private void OnAlarmToggle()
        {
            // Example: with the lever on, switching the left alarm off does nothing while the
            // right is on; switching the right off then returns the lever. When the lever itself
            // turns the alarms off, its direction is already false, so this does not toggle again.
            if(handShank.direction && !leftAlarm.IsOn && !rightAlarm.IsOn)
            {
                ToggleHandShank();
            }
        }

        private void ToggleHandShank()
        {
            var direction = !handShank.direction;
            handShank.direction = direction;
            handShank.Restart();
            leftAlarm.Toggle(direction);
            rightAlarm.Toggle(direction);
            // The sound follows the new direction: true plays the on trigger, false the off
            // trigger.
            LocalSceneManager.Instance.SoundPlayer.Play(!direction? "SFX_Console_Trigger_Off" : "SFX_Console_Trigger_On");
        }
    }
}
