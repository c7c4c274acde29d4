/*
 * Reuses item views: PullOut hands them out in list order and creates a new one through the
 * instantiator only when all existing views are in use. RecycleAll returns every view at once;
 * there is no way to return a single view.
 */
using System.Collections.Generic;
using System.Linq;

namespace DRATEREX.IAP.Overlay.UI
{
    public class UIItemPool
    {
        private readonly List<IUIItem> _uiItems;
        private readonly List<IUIItem> _uiItemsPulled;
        private readonly IUIItemInstantiator _itemInstantiator;

        public UIItemPool(IEnumerable<IUIItem> uiItems, IUIItemInstantiator itemInstantiator)
        {
            _uiItems = uiItems.ToList();
            _uiItemsPulled = new List<IUIItem>(_uiItems.Count);
            _itemInstantiator = itemInstantiator;
            // Every starting view is recycled, so none is active before it is pulled.
            RecycleAll();
        }

        public IUIItem PullOut()
        {
            // When every view is handed out, the pool grows by one initialized view, so PullOut
            // never fails for lack of views.
            if (_uiItemsPulled.Count == _uiItems.Count)
            {
                var instantiatedItem = _itemInstantiator.Instantiate();
                instantiatedItem.Initialize();
                _uiItems.Add(instantiatedItem);
            }

            // The pulled count doubles as the index of the next free view, because views are
            // always handed out in list order.
            var item = _uiItems[_uiItemsPulled.Count];
            _uiItemsPulled.Add(item);

            return item;
        }

        public IEnumerable<IUIItem> InUse()
        {
            return _uiItemsPulled;
        }

        public IEnumerable<IUIItem> All()
        {
            return _uiItems;
        }

        public void RecycleAll()
        {
            foreach (var item in _uiItems)
                item.Recycle();

            _uiItemsPulled.Clear();
        }
    }
}
