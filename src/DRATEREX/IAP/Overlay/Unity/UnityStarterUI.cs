/*
 * The cart button the game shows over its screens, with its "!" badge.
 */
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityStarterUI : MonoBehaviour, IStarterUI
    {
        [SerializeField] private UIButton _shopButton;
        [SerializeField] private GameObject _exclamationPoint;
        /// <summary>
        /// EnableInteraction and DisableInteraction switch only this raycaster, so the cart button
        /// stays visible while pointer input to this canvas is blocked.
        /// </summary>
        [SerializeField] private GraphicRaycaster _graphicRaycaster;

        public IUIButton ShopButton => _shopButton;

        /// <summary>
        /// After Initialize the starter is hidden and has no badge; Show and
        /// DisplayExclamationPoint have to be called separately to reveal them.
        /// </summary>
        public void Initialize()
        {
            Hide();
            HideExclamationPoint();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The badge is switched on its own and is not reset by Show or Hide.
        /// </summary>
        public void DisplayExclamationPoint()
        {
            _exclamationPoint.SetActive(true);
        }

        public void HideExclamationPoint()
        {
            _exclamationPoint.SetActive(false);
        }

        public void EnableInteraction()
        {
            _graphicRaycaster.enabled = true;
        }

        public void DisableInteraction()
        {
            _graphicRaycaster.enabled = false;
        }
    }
}
