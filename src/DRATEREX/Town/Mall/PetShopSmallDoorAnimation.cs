using DRATEREX.Town.Core;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// The small door of a pet carrier: Toggle opens or closes it, playing its door animation
    /// forwards or backwards.
    /// </summary>
    public class PetShopSmallDoorAnimation : MonoBehaviour
    {
        [SerializeField] private StreetSVGAnimator doorAnimation;

        [SerializeField] private bool isOpen;

        public bool IsOpen()
        {
            return isOpen;
        }

        public void Toggle()
        {
            isOpen = !isOpen;
            doorAnimation.direction = isOpen;
            doorAnimation.Restart();
        }
    }
}
