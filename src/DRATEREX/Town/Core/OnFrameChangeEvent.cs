/*
 * Raised by a StreetSVGAnimator when it shows another frame, with that frame's index.
 */
using UnityEngine.Events;

namespace DRATEREX.Town.Core
{
    [System.Serializable]
    public class OnFrameChangeEvent : UnityEvent<StreetSVGAnimator, int>
    {
    }
}
