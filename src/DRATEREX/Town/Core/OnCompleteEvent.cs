/*
 * Raised by a StreetSVGAnimator when its animation has played to the end.
 */
using UnityEngine.Events;

namespace DRATEREX.Town.Core
{
    [System.Serializable]
    public class OnCompleteEvent : UnityEvent<StreetSVGAnimator>
    {
    }
}
