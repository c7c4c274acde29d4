/*
 * Runs one fountain jet as a small state machine over three animators: start, loop and end, with
 * only the current animator's object active. Play begins the start animation and Stop begins the
 * end one. PlayStartAnimationEnd moves on to the loop and PlayEndAnimationEnd marks the jet
 * stopped, so outside code must call these two when the matching animation finishes. The fountain
 * sound starts on entering start or loop and stops on end or stopped, and a non-null soundID marks
 * it as playing. SetState jumps straight to a given state.
 */
using DRATEREX.Town.Core;
using UnityEngine;


namespace DRATEREX.Town.Street
{
    public class StreetParkFountainWater : MonoBehaviour
    {
        public enum FountainWaterState
        {
            stopped
          , start
          , loop
          , end
        }


        [SerializeField]
        public FountainWaterState waterState;
        [SerializeField]
        private StreetSVGAnimator startAnimaton;
        [SerializeField]
        private StreetSVGAnimator loopAnimation;
        [SerializeField]
        private StreetSVGAnimator endAnimation;
        [SerializeField]
        private float delayTime;

        /// <summary>
        /// Null whenever no fountain sound is playing; start and loop check it so they never start
        /// a second sound.
        /// </summary>
        private int? soundID;


        public void Play()
        {
            PlayStartAnimation();
        }

        public void Stop()
        {
            PlayEndAnimation();
        }

        public void SetState(FountainWaterState state)
        {
            switch (state)
            {
                // Unlike PlayEndAnimation, the stopped case hides every animator and plays
                // nothing.
                case FountainWaterState.stopped:
                    loopAnimation.gameObject.SetActive(false);
                    startAnimaton.gameObject.SetActive(false);
                    endAnimation.gameObject.SetActive(false);
                    if (soundID.HasValue)
                    {
                        LocalSceneManager.Instance.SoundPlayer.Stop(soundID.Value);
                        soundID = null;
                    }
                    break;
                case FountainWaterState.start:
                    PlayStartAnimation();
                    break;
                case FountainWaterState.loop:
                    PlayLoopAnimation();
                    break;
                case FountainWaterState.end:
                    PlayEndAnimation();
                    break;
            }
        }


        private void PlayStartAnimation()
        {
            startAnimaton.Restart();
            startAnimaton.gameObject.SetActive(true);

            loopAnimation.gameObject.SetActive(false);
            endAnimation.gameObject.SetActive(false);

            waterState = FountainWaterState.start;

            if (soundID == null)
                soundID = LocalSceneManager.Instance.SoundPlayer.Play("Fountain", transform);
        }

        public void PlayStartAnimationEnd()
        {
            PlayLoopAnimation();
        }


        private void PlayLoopAnimation()
        {
            loopAnimation.Restart();
            loopAnimation.gameObject.SetActive(true);

            startAnimaton.gameObject.SetActive(false);
            endAnimation.gameObject.SetActive(false);

            waterState = FountainWaterState.loop;

            // Going from start to loop keeps the same sound, because soundID is already set by
            // then.
            if (soundID == null)
                soundID = LocalSceneManager.Instance.SoundPlayer.Play("Fountain", transform);
        }


        private void PlayEndAnimation()
        {
            endAnimation.Restart();
            endAnimation.gameObject.SetActive(true);

            startAnimaton.gameObject.SetActive(false);
            loopAnimation.gameObject.SetActive(false);

            waterState = FountainWaterState.end;

            if (soundID.HasValue)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID.Value);
                soundID = null;
            }
        }

        public void PlayEndAnimationEnd()
        {
            // Only the state changes here, and the end animator's object stays active.
            waterState = FountainWaterState.stopped;
        }
    }
}
