/*
 * Runs two repeating idle animations for the sun. The border turns to -720 degrees over 12
 * seconds, and the body plays a frame animation whose frame set is picked at random from
 * bodySVGList. Each one waits a random pause between minInterval and maxInterval before it
 * repeats, and the body loop only continues if OnBodyAnimationComplete is called when the body
 * animator finishes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class DayNightSunAnimation : MonoBehaviour, IInitializeable
    {
        [System.Serializable]
        public struct SVGArray
        {
            public SVGAsset[] svgArray;
        }

        [SerializeField] private StreetSVGAnimator borderAnimation;
        [SerializeField] private StreetSVGAnimator bodyAnimation;
        [SerializeField] private List<SVGArray> bodySVGList;
        [SerializeField] private float minInterval = 3f;
        [SerializeField] private float maxInterval = 6f;

        private Tweener borderRotateTween;
        private IEnumerator borderRotateInvoke;
        private IEnumerator bodyAnimationInvoke;

        private void OnDestroy()
        {
            if (borderRotateTween != null && borderRotateTween.IsActive())
            {
                borderRotateTween.Kill();
            }

            if (borderRotateInvoke != null)
            {
                InvokeHelper.CancelInvoke(borderRotateInvoke);
            }

            if (bodyAnimationInvoke != null)
            {
                InvokeHelper.CancelInvoke(bodyAnimationInvoke);
            }
        }

        public void Initialize()
        {
            PlayBorderRotateAniamtion();
            PlayRandomBodyAnimation();
        }

        #region animation functions

        private void PlayBorderRotateAniamtion()
        {
            // FastBeyond360 makes the -720 degree target play out as two full turns instead of
            // taking the shortest path.
            borderRotateTween = borderAnimation.transform.DOLocalRotate(new Vector3(0, 0, -720), 12f, 
                RotateMode.FastBeyond360).SetEase(Ease.Linear);
            borderRotateTween.OnComplete(OnBorderRotateAnimationComplete);
        }

        private void OnBorderRotateAnimationComplete()
        {
            borderRotateInvoke = InvokeHelper.
                Invoke(PlayBorderRotateAniamtion, GetRandomDelayTime());
        }

        private void PlayRandomBodyAnimation()
        {
            // bodySVGList needs at least one entry, because an empty list makes this index go out
            // of range.
            bodyAnimation.Frames = bodySVGList[Random.Range(0, bodySVGList.Count)].svgArray;
            bodyAnimation.Restart();
        }

        public void OnBodyAnimationComplete()
        {
            bodyAnimationInvoke = InvokeHelper.
                Invoke(PlayRandomBodyAnimation, GetRandomDelayTime());
        }

        #endregion

        #region util functions

        private float GetRandomDelayTime()
        {
            // With the default values, the pause falls between 3 and 6 seconds.
            return Random.Range(minInterval, maxInterval);
        }

        #endregion
    }
}
