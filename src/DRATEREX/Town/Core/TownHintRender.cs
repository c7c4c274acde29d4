/*
 * Shows a pulsing hint renderer while an animal is being dragged and hides it otherwise.
 * Initialize runs from Start when autoInitialize is set, or from outside. It finds the renderer,
 * hides it and subscribes to Animal.OnAnimalDragToggled. When a drag starts, the renderer is shown
 * with a looping scale tween; when the drag ends, the tween is killed and the renderer hidden.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core {
    public class TownHintRender : MonoBehaviour, IInitializeable {

		[SerializeField]
		private bool autoInitialize;

		[SerializeField]
        private Renderer render;

        private bool initialized;

        private Tweener hintTweener;

        private void Start() {
			if(autoInitialize) 
				Initialize();
        }

        private void OnDestroy() {
            // The tween and the subscription exist only after a successful Initialize, so cleanup
            // is skipped otherwise.
            if (initialized) {
                KillTween();
                Animal.OnAnimalDragToggled -= OnAnimalDragToggled;
            }
        }

		public void Initialize() {
			if (!initialized) {
				// A renderer assigned in the inspector takes priority. Otherwise the first
				// Renderer on this object or its children is used.
				if (render == null) {
					render = GetComponentInChildren<Renderer>();
				}
				if (render != null) {
					ToggleRender(false);
					Animal.OnAnimalDragToggled += OnAnimalDragToggled;
					initialized = true;
				} else {
					Debug.LogError("TownHintRender(" + gameObject.name + "): can't find render.");
				}
			}
		}
        
        private void OnAnimalDragToggled(bool onDrag) {
            if(onDrag) 
                StartHintTween();
            else
                KillTween();
            ToggleRender(onDrag);
        }

        private void ToggleRender(bool on) {
            render.enabled = on;
        }

        private void StartHintTween() {
            if (hintTweener == null) {
                // Scale is reset to one before each new tween, because killing the last one leaves
                // whatever scale it had reached. The tween then grows to 1.5 over one second and
                // back, looping indefinitely.
                render.transform.localScale = Vector3.one;
				hintTweener = render.transform.DOScale(Vector3.one * 1.5f , 1.0f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            }
        }

        private void KillTween() {
            if (hintTweener != null) {
                // Kill(false) stops the tween without jumping to its end value.
                hintTweener.Kill(false);
                hintTweener = null;
            }
        }

    }
	
}
