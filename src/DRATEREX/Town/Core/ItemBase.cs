/*
 * Base of the items of a scene: a dynamic saveable object drawn by a SortedRendererController,
 * through which it is sorted among the other objects. Initializing it makes it one of the scene's
 * active items (LocalSceneManager), draggable on the scene's drag plane.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public abstract class ItemBase : SaveableObjectDynamic, ISortingProxy
    {
        [SerializeField] protected SortedRendererController sortedRendererController;

        public override void Initialize()
        {
            base.Initialize();

            if (sortedRendererController != null)
            {
                sortedRendererController.Initialize();
            }

            LocalSceneManager localSceneManager = FindObjectOfType<LocalSceneManager>();
            if (localSceneManager != null)
            {
                localSceneManager.NotifyItemActivated(this);
            }
        }

        public void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder)
        {
            if (sortedRendererController != null)
            {
                sortedRendererController.SetSortingLayerAndRelativeSortingOrder(sortingLayerValue, sortingOrder);
            }
        }

        public int GetSortingLayerValue()
        {
            return sortedRendererController != null ? sortedRendererController.GetBottomSortingLayerValue() : 0;
        }

        public int GetOrderInLayer()
        {
            return sortedRendererController != null ? sortedRendererController.GetBottomOrderInLayer() : 0;
        }
    }
}
