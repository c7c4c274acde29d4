/*
 * A two-state alarm light. Turning on restarts its SVG animation and the alarm sound. Turning off
 * stops the animation, shows the off graphic and stops that sound. The effect object follows the
 * state.
 */
using UnityEngine;
using UnityEngine.Events;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Street
{
    public class StreetPoliceStationAlarm : MonoBehaviour
    {
        [SerializeField]
        SVGRenderer svgRender;
        [SerializeField]
        StreetSVGAnimator svgAnimator;
        [SerializeField]
        SVGAsset offSvg;
        [SerializeField]
        EffectController effect;
        public UnityEvent onAlarmToggle;
        bool isOn;
        int soundID;

        public bool IsOn { get { return isOn; } }

        public void OnTouch()
        {
            Toggle(!isOn);
        }

        public void Toggle(bool _isOn)
        {
            // A call with the current state does nothing, so repeated Toggle(true) neither
            // restarts the sound nor fires onAlarmToggle.
            if(isOn != _isOn)
            {
                isOn = _isOn;
                if (isOn)
                {
                    svgAnimator.Restart();
                    soundID = LocalSceneManager.Instance.SoundPlayer.Play("SFX_Alarm", transform);
                }else
                {
                    svgAnimator.Stop();
                    svgRender.vectorGraphics = offSvg;
                    LocalSceneManager.Instance.SoundPlayer.Stop(soundID, -1f);
                }

                effect.gameObject.SetActive(_isOn);
                onAlarmToggle.Invoke();
            }
        }
    }
}
