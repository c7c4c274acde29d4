/*
 * The renderers an object is drawn with, sorted together: they keep their order relative to each
 * other (as set up in the object) while the whole object is moved to another sorting layer and
 * order. The bottom renderer is the one drawn lowest.
 */
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SortedRendererController : MonoBehaviour
    {
        [SerializeField] private List<SVGRenderer> renderers = new List<SVGRenderer>();

        /// <summary>
        /// Offset of each renderer above the lowest order, kept at the same index as renderers;
        /// Initialize must fill it before the sorting is set, and again after the list changes, or
        /// the indexes no longer match.
        /// </summary>
        private List<int> relativeOrders = new List<int>();

        public List<SVGRenderer> Renderers { get { return renderers; } }

        public void Initialize()
        {
            relativeOrders.Clear();
            // Example: orders 5, 7 and 6 give bottom 5 and offsets 0, 2 and 1.
            int bottomOrder = GetBottomOrderInLayer();
            foreach (SVGRenderer svgRenderer in renderers)
            {
                relativeOrders.Add(svgRenderer.sortingOrder - bottomOrder);
            }
        }

        public void SetSortingLayerAndRelativeSortingOrder(int sortingLayerValue, int sortingOrder)
        {
            // The layer is given by its value and turned into an id here; a value no layer has
            // gives 0.
            int sortingLayerID = GetSortingLayerID(sortingLayerValue);
            for (int i = 0; i < renderers.Count; i++)
            {
                renderers[i].sortingLayerID = sortingLayerID;
                // With offsets 0, 2, 1 and sortingOrder 20, the renderers get 20, 22 and 21, so
                // their order among each other stays the same.
                renderers[i].sortingOrder = sortingOrder + relativeOrders[i];
            }
        }

        public int GetBottomSortingLayerValue()
        {
            // Reads the layer of the first renderer in the list, not of the lowest one; an empty
            // list gives 0.
            return renderers.Count > 0 ? SortingLayer.GetLayerValueFromID(renderers[0].sortingLayerID) : 0;
        }

        public int GetBottomOrderInLayer()
        {
            // Starts from the first renderer's order so the minimum is taken only over real
            // orders; an empty list gives 0.
            int bottomOrder = renderers.Count > 0 ? renderers[0].sortingOrder : 0;
            foreach (SVGRenderer svgRenderer in renderers)
            {
                bottomOrder = Mathf.Min(bottomOrder, svgRenderer.sortingOrder);
            }
            return bottomOrder;
        }

        public void ToggleRenderers(bool visible)
        {
            foreach (SVGRenderer svgRenderer in renderers)
            {
                // Switches the renderer's whole game object, so its children are shown or hidden
                // with it.
                svgRenderer.gameObject.SetActive(visible);
            }
        }

        private static int GetSortingLayerID(int sortingLayerValue)
        {
            foreach (SortingLayer layer in SortingLayer.layers)
            {
                if (layer.value == sortingLayerValue)
                {
                    return layer.id;
                }
            }
            return 0;
        }
    }
}
