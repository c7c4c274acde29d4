/*
 * Slides a set of category buttons in and out and highlights the selected one.
 * AnimalCategoryButton forwards each call to every CategoryButtonVisual. Each visual moves its
 * transform between a shown and a hidden reference position, enables its touch collider only while
 * shown, and passes its category to the shared callback when touched.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using ZenvoRix;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class AnimalCategoryButton : MonoBehaviour
    {
        [SerializeField] private CategoryButtonVisual[] visuals;

        public void Initialize(System.Action<AnimalCategory> touchCallback)
        {
            // Touch handlers are hooked up only in play mode.
            if (Application.isPlaying)
            {
                for (int i = 0; i < visuals.Length; ++i)
                {
                    visuals[i].Initialize(touchCallback);
                }
            }
        }

        public void MoveIn(bool withTween = true)
        {
            for (int i = 0; i < visuals.Length; ++i)
            {
                visuals[i].MoveIn(withTween);
            }
        }

        public void MoveOut(bool withTween = true)
        {
            for (int i = 0; i < visuals.Length; ++i)
            {
                visuals[i].MoveOut(withTween);
            }
        }

        public void ChangeCategory(AnimalCategory category, bool withTween = true)
        {
            for (int i = 0; i < visuals.Length; ++i)
            {
                // Every visual whose category matches is selected and the rest are unselected.
                // With no match, all are unselected.
                visuals[i].ToggleVisual(visuals[i].Category == category, withTween);
            }
        }
    }

    [System.Serializable]
    public class CategoryButtonVisual
    {
        private const float MOVE_TIME = 0.3f;
        private const float TOGGLE_VISUAL_TIME = 0.2f;

        [SerializeField] private AnimalCategory category;

        [SerializeField] private Transform buttonVisual;

        //Move
        [SerializeField] private Transform showReference;
        [SerializeField] private Transform hideReference;

        [SerializeField]
        private SVGRenderer render;
        [SerializeField] private SVGAsset selectedVisual;
        [SerializeField] private SVGAsset unselectedVisual;

        System.Action<AnimalCategory> TouchDelegate;
        private Collider2D touchCollider;
        private Tween moveTween;

        public AnimalCategory Category
        {
            get { return category; }
        }

        public void Initialize(System.Action<AnimalCategory> touchCallback)
        {
            TouchDelegate = touchCallback;

            // The receiver may sit anywhere under buttonVisual. Its own Collider2D is the one
            // toggled to allow or block touches.
            DPRaycastReceiver touchReceiver = buttonVisual.GetComponentInChildren<DPRaycastReceiver>();
            touchReceiver.OnTouchAndRelease += HandleOnTouchAndRelease;
            touchCollider = touchReceiver.GetComponent<Collider2D>();
        }

        public void ToggleEnable(bool on)
        {
            touchCollider.enabled = on;
        }

        public void MoveIn(bool withTween = true)
        {
            moveTween.Kill();

            if (withTween)
            {
                // The collider is enabled only after the slide finishes, so touches during the
                // slide are ignored.
                moveTween = buttonVisual.DOLocalMove(showReference.localPosition, MOVE_TIME).OnComplete(() => ToggleEnable(true));
            }
            else
            {
                buttonVisual.localPosition = showReference.localPosition;
                ToggleEnable(true);
            }
        }

        public void MoveOut(bool withTween = true)
        {
            // A slide still under way is stopped, so it cannot enable the collider again; then the
            // collider is disabled before moving, so the button cannot be touched on its way out.
            moveTween.Kill();
            ToggleEnable(false);

            if (withTween)
            {
                moveTween = buttonVisual.DOLocalMove(hideReference.localPosition, MOVE_TIME);
            }
            else
            {
                buttonVisual.localPosition = hideReference.localPosition;
            }
        }

        public void ToggleVisual(bool selected, bool withTween = true)
        {
            // A selected button grows to 1.25 over 0.2 s; an unselected one returns to 1.
            buttonVisual.transform.DOScale(
                Vector3.one * (selected ? 1.25f : 1f),
                withTween ? TOGGLE_VISUAL_TIME : 0f);

            render.vectorGraphics = selected ? selectedVisual : unselectedVisual;
        }

        void HandleOnTouchAndRelease(DPRaycastHit touch)
        {
            // Before Initialize the callback is null, and touches are ignored.
            if (TouchDelegate != null)
            {
                TouchDelegate(category);
            }
        }
    }
}
