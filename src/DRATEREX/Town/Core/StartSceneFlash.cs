/*
 * Flashes a child SVG by enabling it and fading its alpha from 1 to 0 over one second with an
 * InCubic ease, then disabling it when the fade completes.
 */
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class StartSceneFlash : MonoBehaviour
    {
        private SVGRenderer flash;

        private Color tempColor;

        private Tweener flashTweener;

        private void OnDestroy()
        {
            if(flashTweener != null && flashTweener.IsPlaying())
            {
                flashTweener.Kill();
            }
        }

        public void Flash()
        {
            if(flash == null)
            {
                // Found on the first Flash and cached after that.
                flash = GetComponentInChildren<SVGRenderer>();
            }

            flash.enabled = true;

            // DOTween.To calls SetAlpha with each interpolated value from 1 down to 0.
            flashTweener = DOTween.To(SetAlpha, 1, 0, 1)
                .SetEase(Ease.InCubic)
                .OnComplete(() => { flash.enabled = false; });
        }

        private void SetAlpha(float alpha)
        {
            // Color is a struct, so it is copied, changed and assigned back.
            tempColor = flash.color;
            tempColor.a = alpha;
            flash.color = tempColor;
        }
    }
}
