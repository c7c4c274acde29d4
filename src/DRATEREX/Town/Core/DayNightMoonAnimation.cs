/*
 * Runs two independent idle loops for the moon. One restarts a blink frame animation after a
 * random pause of 1 to 5 s. The other plays a rotation picked at random from a swing, a slow full
 * turn and a fast full turn, then waits 2 to 5 s before picking again. Initialize starts both
 * loops, and the blink loop only continues if OnBlinkAnimationComplete is called when the blink
 * animator finishes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class DayNightMoonAnimation : MonoBehaviour, IInitializeable
    {
        [SerializeField] private StreetSVGAnimator blinkAnimation;
        [SerializeField] private Transform bottomPivot;
        [SerializeField] private Transform centerPivot;

        private IEnumerator rotateInvoke;
        private IEnumerator blinkInvoke;
        private Sequence sequence;

        private void OnDestroy()
        {
            KillSequence();

            if (rotateInvoke != null)
            {
                InvokeHelper.CancelInvoke(rotateInvoke);
            }

            if (blinkInvoke != null)
            {
                InvokeHelper.CancelInvoke(blinkInvoke);
            }
        }

        private void KillSequence()
        {
            if (sequence != null && sequence.IsActive())
            {
                sequence.Kill();
            }
        }

        public void Initialize()
        {
            KillSequence();
            PlayBlinkAnimation();
            PlayRotateAnimation();
        }

        private void PlayBlinkAnimation()
        {
            blinkAnimation.Restart();

        }

        public void OnBlinkAnimationComplete()
        {
            blinkInvoke = InvokeHelper.Invoke(PlayBlinkAnimation, Random.Range(1f, 5f));
        }

        private void PlayRotateAnimation()
        {
            // Integer Random.Range excludes the upper bound, so this picks 0, 1 or 2; each branch
            // kills the running sequence before a new one is built.
            switch (Random.Range(0, 3))
            {
                case 0:
                    KillSequence();
                    sequence = PlaySwingAnimation();
                    break;
                case 1:
                    KillSequence();
                    sequence = PlayLeftRotateAnimation();
                    break;
                case 2:
                    KillSequence();
                    sequence = PlayRightAnimation();
                    break;
            }

            sequence.OnComplete(OnRotateAnimationComplete);
        }

        private Sequence PlaySwingAnimation()
        {
            sequence = DOTween.Sequence();
            // Tilts the bottom pivot to 172 degrees and back to 180, one second each way; with two
            // loops the swing lasts four seconds.
            sequence.Append(bottomPivot.DOLocalRotate(new Vector3(0, 0, 172), 1f, RotateMode.Fast))
                .SetEase(Ease.Linear);
            sequence.Append(bottomPivot.DOLocalRotate(new Vector3(0, 0, 180), 1f, RotateMode.Fast))
                .SetEase(Ease.Linear);
            sequence.SetLoops(2);

            return sequence;
        }

        private Sequence PlayLeftRotateAnimation()
        {
            sequence = DOTween.Sequence();
            // One full turn in the positive direction over eight seconds; the right variant turns
            // the other way in two seconds with an ease-out curve.
            sequence.Append(centerPivot.DOLocalRotate(new Vector3(0, 0, 360), 8f, RotateMode.LocalAxisAdd))
                .SetEase(Ease.Linear);

            return sequence;
        }

        private Sequence PlayRightAnimation()
        {
            sequence = DOTween.Sequence();
            sequence.Append(centerPivot.DOLocalRotate(new Vector3(0, 0, -360), 2f, RotateMode.LocalAxisAdd))
                .SetEase(Ease.OutQuad);

            return sequence;
        }

        private void OnRotateAnimationComplete()
        {
            // Cleared so that KillSequence finds nothing to kill until the next rotation is built.
            sequence = null;

            rotateInvoke = InvokeHelper.
                Invoke(PlayRotateAnimation, Random.Range(2f, 5f));
        }
    }
}
