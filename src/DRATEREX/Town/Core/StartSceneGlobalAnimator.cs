/*
 * Runs the start-scene intro in timed steps. StartAnimation opens a one-second skippable window,
 * then EndAnimation drops the logo. CloseDoor waits 0.3 s more, then AnimateInPlayButton pops the
 * button in and raises OnAnimationComplete. TrySkipAnimation during that window cancels the
 * pending Invokes and shows the final logo and button at once. Subclasses can override the virtual
 * steps.
 */
using ZenvoRix;
using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class StartSceneGlobalAnimator : MonoBehaviour, IInitializeable
    {
        public event Action OnAnimationComplete;

        [SerializeField] private StartSceneAnimatorLogo animatorLogo;
        [SerializeField] private StartSceneAnimatorPlayButton animatorPlayButton;

        /// <summary>
        /// True only from StartAnimation until EndAnimation, a skip, or
        /// ShowFinalAnimationImmediately.
        /// </summary>
        protected bool isSkippable = false;

        public virtual void Initialize()
        {
            animatorLogo.Initialize();
            animatorPlayButton.Initialize();
        }

        /// <summary>
        /// Returns true only when a skip actually happened. The flag is cleared before skipping, so
        /// a second call returns false.
        /// </summary>
        public bool TrySkipAnimation(Action OnAnimationSkippingInProgress, Action OnAnimationSkipped)
        {
            bool skippable = false;

            if (isSkippable)
            {
                skippable = true;
                isSkippable = false;
                SkipAnimation(OnAnimationSkippingInProgress, OnAnimationSkipped);
                CancelInvoke();
            }

            return skippable;
        }

        /// <summary>
        /// The in-progress callback runs after the final state is shown, and the skipped callback
        /// runs after it. On this path OnAnimationComplete is not raised.
        /// </summary>
        protected virtual void SkipAnimation(Action OnAnimationSkippingInProgress, Action OnAnimationSkipped)
        {
            HandleOnShutterAnimatedIn(OnAnimationSkippingInProgress);
            if (OnAnimationSkipped != null)
            {
                OnAnimationSkipped();
            }
        }

        protected void HandleOnShutterAnimatedIn(Action OnShutterAnimatedIn)
        {
            ShowFinalAnimationImmediately();

            if (OnShutterAnimatedIn != null)
            {
                OnShutterAnimatedIn();
            }
        }

        public virtual void ShowFinalAnimationImmediately()
        {
            isSkippable = false;
            // CancelInvoke drops any pending EndAnimation or AnimateInPlayButton, so the timed
            // steps cannot replay over the final state.
            CancelInvoke();

            animatorLogo.ShowImmediately();
            animatorPlayButton.ShowImmediately();
        }

        public void AnimateOutPlayButton(Action OnAnimatedOut = null)
        {
            animatorPlayButton.AnimateOut(OnAnimatedOut);
        }

        public virtual void StartAnimation()
        {
            isSkippable = true;
            // EndAnimation fires one second later unless a skip cancels it.
            Invoke(nameof(EndAnimation), 1f);
        }

        public virtual void EndAnimation()
        {
            isSkippable = false;
            animatorLogo.AnimateIn();
            CloseDoor();
        }

        protected virtual void CloseDoor()
        {
            // The play button starts 0.3 s after the logo drop begins.
            Invoke(nameof(AnimateInPlayButton), 0.3f);
        }

        protected void AnimateInPlayButton()
        {
            animatorPlayButton.AnimateIn();
            if(OnAnimationComplete != null)
            {
                OnAnimationComplete();
            }
        }
    }
}
