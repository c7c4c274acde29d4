/*
 * Plays idle animations on a frog from countdowns checked in Update: a blink every 1.6 to 2.4
 * seconds and a look-around every 8 to 12 seconds. Each animation turns off the other two
 * animators' objects, so the one that started last is the one shown. A click plays its own
 * animation and sound, then pushes back both timers.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetParkFrog : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private StreetSVGAnimator click;

        [SerializeField]
        private StreetSVGAnimator lookAround;
        [SerializeField]
        private StreetSVGAnimator blink;
        private float blinkCountdown;
        private float lookAroundCountdown;


        public void Initialize()
        {
            click.gameObject.SetActive(false);
            lookAround.gameObject.SetActive(false);
            blink.gameObject.SetActive(false);

            DoBlink();
        }


        /// <summary>
        /// lookAroundCountdown starts at zero, so the first Update plays a look-around.
        /// </summary>
        private void Update()
        {
            if (lookAroundCountdown > 0)
                lookAroundCountdown -= Time.deltaTime;
            else
                DoLookAround();

            if (blinkCountdown > 0)
                blinkCountdown -= Time.deltaTime;
            else
                DoBlink();
        }

        private void DoBlink()
        {
            click.gameObject.SetActive(false);
            lookAround.gameObject.SetActive(false);
            blink.gameObject.SetActive(true);

            blink.Play();
            ResetBlinkCountdown();
        }

        private void DoLookAround()
        {
            click.gameObject.SetActive(false);
            lookAround.gameObject.SetActive(true);
            blink.gameObject.SetActive(false);

            lookAround.Play();
            ResetLookAroundCountdown();
        }

        private void DoClickAnimation()
        {
            // A click that arrives while the click animation is running is ignored.
            if (click.isPlaying)
                return;

            click.gameObject.SetActive(true);
            lookAround.gameObject.SetActive(false);
            blink.gameObject.SetActive(false);

            click.Play();
            LocalSceneManager.Instance.SoundPlayer.Play("Frog", transform);
            ResetLookAroundCountdown();
        }


        private void ResetBlinkCountdown()
        {
            blinkCountdown = UnityEngine.Random.Range(.8f, 1.2f) * 2f;
        }

        private void ResetLookAroundCountdown()
        {
            lookAroundCountdown = UnityEngine.Random.Range(.8f, 1.2f) * 10f;
            // This also delays the next blink to 3.2 to 4.8 seconds, so a blink does not cut off
            // the look-around or click right away.
            blinkCountdown = UnityEngine.Random.Range(.8f, 1.2f) * 4f;
        }


        public void PlayClickAnimation()
        {
            DoClickAnimation();
        }
    }
}
