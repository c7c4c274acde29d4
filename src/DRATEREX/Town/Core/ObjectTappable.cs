/*
 * Runs its onTap event (wired in the scene) when its receiver is tapped: touched and released over
 * it without the touch moving away.
 */
using UnityEngine;
using UnityEngine.Events;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class ObjectTappable : MonoBehaviour, IInitializeable
    {
        private const float tapDistance = 10f;

        [SerializeField] private DPRaycastReceiver receiver;
        [SerializeField] private UnityEvent onTap = new UnityEvent();

        public void Initialize()
        {
            if (receiver == null)
            {
                receiver = GetComponent<DPRaycastReceiver>();
            }
            receiver.OnTouchAndRelease -= HandleOnTouchAndRelease;
            receiver.OnTouchAndRelease += HandleOnTouchAndRelease;
        }

        private void HandleOnTouchAndRelease(DPRaycastHit hit)
        {
            if ((hit.touch.touchPosition - hit.touch.startPosition).magnitude < tapDistance)
            {
                onTap.Invoke();
            }
        }
    }
}
