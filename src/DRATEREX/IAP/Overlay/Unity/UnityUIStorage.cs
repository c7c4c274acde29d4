/*
 * Holds serialized references to starter and store screens, each in a landscape and a portrait
 * version, and returns the one for the requested orientation; passing false selects portrait.
 */
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityUIStorage : MonoBehaviour
    {
        [SerializeField] UnityStarterUI _starterLandscape;
        [SerializeField] UnityStarterUI _starterPortrait;
        [SerializeField] UnityStoreUI _storeLandscape;
        [SerializeField] UnityStoreUI _storePortrait;


        #region Getters

        public IStarterUI GetStarterUI(bool isLandscape)
        {
            if (isLandscape) return _starterLandscape;
            return _starterPortrait;
        }

        public IStoreUI GetStoreUI(bool isLandscape)
        {
            if (isLandscape) return _storeLandscape;
            return _storePortrait;
        }

        #endregion
    }
}
