/*
 * One duck of a swimming group. While swimming its model rocks; eating dips its head (the eating
 * look) for a while after the last feed; a jump (after the duck's own delay) lifts the model and
 * drops it back, and then calls back. A duck in a jump cannot change state.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetParkDuck : MonoBehaviour
    {
        [SerializeField] private Transform model;
        [SerializeField] private GameObject normalVisual;
        [SerializeField] private GameObject eatingVisual;
        [SerializeField] private float eatingTime = 1.5f;
        [SerializeField] private float swimAngle = 5f;
        [SerializeField] private float jumpHeight = 1f;
        [SerializeField] private float jumpTime = 0.6f;
        [SerializeField] private float jumpDelay;

        private Tweener swimTween;
        private Sequence jumpSequence;
        /// <summary>
        /// Resting height of the model, read in Initialize; every jump rises from it and lands back
        /// on it, so Initialize has to run before PlayJumping.
        /// </summary>
        private float modelY;
        private bool isJumping;

        public bool IsCanChangeState { get { return !isJumping; } }

        public void Initialize()
        {
            modelY = model.localPosition.y;
            StopEating();
        }

        private void OnDestroy()
        {
            swimTween.Kill();
            jumpSequence.Kill();
        }

        public void PlaySwimAnimation()
        {
            // A rock already running is left alone, so repeated calls don't restart the swing from
            // its edge.
            if (swimTween.IsActive())
                return;

            // The model starts tilted at -swimAngle and swings to +swimAngle and back every 0.8
            // seconds without end; with 5 it rocks between -5 and 5 degrees.
            model.localEulerAngles = new Vector3(0, 0, -swimAngle);
            swimTween = model.DOLocalRotate(new Vector3(0, 0, swimAngle), 0.8f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }

        public void StopSwimAnimation()
        {
            swimTween.Kill();
            // Stopping leaves the model upright, not at whatever tilt it had.
            model.localEulerAngles = Vector3.zero;
        }

        public void PlayEating()
        {
            // Feeding during a jump is ignored.
            if (isJumping)
                return;

            normalVisual.SetActive(false);
            eatingVisual.SetActive(true);
            // Each feed restarts the timer, so the eating look lasts eatingTime after the last
            // feed, not the first.
            CancelInvoke("StopEating");
            Invoke("StopEating", eatingTime);
        }

        private void StopEating()
        {
            // Cancels a pending timer so it can't fire again after the visuals are reset directly,
            // as from Initialize or PlayJumping.
            CancelInvoke("StopEating");
            normalVisual.SetActive(true);
            eatingVisual.SetActive(false);
        }

        public void PlayJumping(Action onJumpFinished)
        {
            StopEating();
            isJumping = true;
            PlayJumpSound();
            // After jumpDelay the model rises in half the jump time and falls in the other half;
            // with modelY 0.2, jumpHeight 1 and jumpTime 0.6 it goes to 1.2 in 0.3 seconds and
            // back to 0.2 in 0.3 seconds.
            jumpSequence = DOTween.Sequence()
                .Append(model.DOLocalMoveY(modelY + jumpHeight, jumpTime / 2).SetEase(Ease.OutQuad))
                .Append(model.DOLocalMoveY(modelY, jumpTime / 2).SetEase(Ease.InQuad))
                .SetDelay(jumpDelay)
                .OnComplete(() =>
                {
                    // Cleared before the callback, so the callback may already change the duck's
                    // state.
                    isJumping = false;
                    onJumpFinished();
                });
        }

        /// <summary>
        /// Empty hook that subclasses override to give the jump a sound.
        /// </summary>
        protected virtual void PlayJumpSound()
        {
        }
    }
}
