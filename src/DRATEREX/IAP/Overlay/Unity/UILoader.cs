/*
 * Loads the overlay's views from their prefab, keeps them across scenes and hands out the starter
 * and store views of the screen's orientation.
 */
using DRATEREX.IAP.Overlay.UI;
using DRATEREX.IAP.Promises;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UILoader : IUILoader
    {
        private const string UIPrefabPath = "DPIAP/DPIAPUI";

        public IPromise<IAPViews> LoadUI()
        {
            var promise = new Promise<IAPViews>();
            var storage = Object.Instantiate(Resources.Load<GameObject>(UIPrefabPath)).GetComponent<UnityUIStorage>();
            Object.DontDestroyOnLoad(storage.gameObject);

            var isLandscape = UnityIAPUIHelper.IsLandscape();
            promise.Resolve(new IAPViews(storage.GetStarterUI(isLandscape), storage.GetStoreUI(isLandscape)));
            return promise;
        }
    }
}
