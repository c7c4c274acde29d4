/*
 * Adds item cards to the store's content: each call makes a copy of the item prefab under it.
 */
using DRATEREX.IAP.Overlay.UI;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UIItemInstantiator : MonoBehaviour, IUIItemInstantiator
    {
        [SerializeField] private GameObject _itemPrefab;
        [SerializeField] private Transform _content;

        public IUIItem Instantiate()
        {
            return Object.Instantiate(_itemPrefab, _content).GetComponent<IUIItem>();
        }
    }
}
