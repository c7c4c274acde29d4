using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	// This might seem like great overkill, but, while the IAPInputHelper itself is
	// in charge of receiving raycasts, we also want its sortable renderers to know
	// "External raycast receiver" values. That's a variable used by sortable renderers
	// to decide its order between other sortable renderers. And since Square triggers
	// are no SVGRenderers, they wouldn't know when something else had sorting values
	public class IAPInputHelper : MonoBehaviour, IInitializeable, ISortingProxy, ZenvoRix.IDPRaycastReceiverSortingProxy
	{
		[SerializeField]
		protected SortedRendererController sortedRendererController;

		public void Initialize()
		{
			sortedRendererController.Initialize ();
		}

		public virtual void SetSortingLayerValueAndOrder (int sortingLayerValue, int sortingOrder)
		{
			sortedRendererController.SetSortingLayerAndRelativeSortingOrder (sortingLayerValue, sortingOrder);
		}

		public virtual int GetSortingLayerValue ()
		{
			return sortedRendererController.GetBottomSortingLayerValue();
		}

		public virtual int GetOrderInLayer ()
		{
			return sortedRendererController.GetBottomOrderInLayer();
		}
	}
}
