/*
 * The light of a part of the scene: its renderers are tinted with the day or the night colour,
 * changing over the given time (at once for none).
 */
using System.Collections.Generic;
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class TownLightingController : MonoBehaviour
    {
        [SerializeField] private List<SVGRenderer> svgRenderers = new List<SVGRenderer>();
        [SerializeField] private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
        [SerializeField] private Color dayColor = Color.white;
        [SerializeField] private Color nightColor = new Color(0.45f, 0.45f, 0.65f);

        private Tweener tween;
        /// <summary>
        /// Current mix between the colours, 0 for day and 1 for night; a new change starts from it,
        /// so switching midway goes on from the colour being shown.
        /// </summary>
        private float nightBlend;

        public void ToggleDayNight(bool day, float time)
        {
            // The running change is stopped first so it can't keep writing its own colours over
            // the new one.
            KillTween();

            float target = day ? 0f : 1f;
            if (time <= 0f)
            {
                ApplyBlend(target);
                return;
            }

            // Linear over the given time: switching to day at blend 0.5 goes from 0.5 down to 0
            // over the full time.
            tween = DOTween.To(ApplyBlend, nightBlend, target, time).SetEase(Ease.Linear);
        }

        private void ApplyBlend(float blend)
        {
            nightBlend = blend;
            // Example: with white for day and (0.45, 0.45, 0.65) for night, a blend of 0.5 gives
            // (0.725, 0.725, 0.825).
            Color color = Color.Lerp(dayColor, nightColor, blend);
            for (int i = 0; i < svgRenderers.Count; i++)
            {
                // Each renderer keeps its own alpha, so fades set elsewhere survive the tint.
                svgRenderers[i].color = WithAlpha(color, svgRenderers[i].color.a);
            }
            for (int i = 0; i < spriteRenderers.Count; i++)
            {
                spriteRenderers[i].color = WithAlpha(color, spriteRenderers[i].color.a);
            }
        }

        private static Color WithAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }

        private void KillTween()
        {
            if (tween != null && tween.IsActive())
            {
                tween.Kill();
            }
        }

        private void OnDestroy()
        {
            // Stops the change from writing to renderers after this object is gone.
            KillTween();
        }
    }
}
