/*
 * Scales the start-scene play button with DOTween. Initialize hides it at zero scale. AnimateIn
 * pops it up and then hands over to an endless idle pulse. AnimateOut shrinks it away and can call
 * back when it is done. playButtonTween always holds the active tween, so each entry point can
 * kill the previous one first.
 */
using DG.Tweening;
using ZenvoRix;
using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class StartSceneAnimatorPlayButton : MonoBehaviour, IInitializeable
    {
        [SerializeField] private Transform playButton;

        private Tween playButtonTween;

        public void Initialize()
        {
            HideImmediately();
        }

        private void OnDestroy()
        {
            TryKillPlayButtonTween();
        }

        public void AnimateIn()
        {
            TryKillPlayButtonTween();

            playButton.localScale = Vector3.zero;

            Sequence animateSequence = DOTween.Sequence();

            // The sequence grows from 0 to 1.3 over 0.3 s, then settles to 0.9 over 0.45 s, for
            // 0.75 s in all.
            Tweener punch1 = playButton.DOScale(1.3f * Vector3.one, 0.3f)
                .SetEase(Ease.OutQuad);

            Tweener punch2 = playButton.DOScale(0.9f * Vector3.one, 0.45f)
                .SetEase(Ease.OutQuad);

            animateSequence.Append(punch1);
            animateSequence.Append(punch2);

            // When the pop ends, AnimateIdle takes over with a fresh tween.
            animateSequence.OnComplete(AnimateIdle);

            playButtonTween = animateSequence;
        }

        private void AnimateIdle()
        {
            TryKillPlayButtonTween();

            // Snapping to 0.9 makes the idle loop start from the same scale, even when called from
            // ShowImmediately with the button at another scale.
            playButton.localScale = 0.9f * Vector3.one;

            // -1 loops forever. Yoyo swings between 0.9 and 1.0, taking 0.8 s each way, until
            // another entry point kills it.
            playButtonTween = playButton.DOScale(Vector3.one, 0.8f)
                .SetEase(Ease.InOutSine)
                .SetLoops(-1, LoopType.Yoyo);
        }

        public void AnimateOut(Action OnAnimatedOut = null)
        {
            TryKillPlayButtonTween();

            playButtonTween = playButton.DOScale(Vector3.zero, 0.6f)
                .SetEase(Ease.InBack);

            // The callback is attached only when given. It does not run if the tween is killed
            // before it finishes.
            if(OnAnimatedOut != null)
            {
                playButtonTween.OnComplete(() => OnAnimatedOut());
            }
        }

        public void ShowImmediately()
        {
            // Showing immediately starts the idle pulse rather than setting a static scale.
            AnimateIdle();
        }

        public void HideImmediately()
        {
            TryKillPlayButtonTween();
            playButton.localScale = Vector3.zero;
        }

        private void TryKillPlayButtonTween()
        {
            if (playButtonTween != null)
            {
                playButtonTween.Kill();
            }
        }
    }
}
