/*
 * A spilled blot of colour, made by the blot pool manager.
 */
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemBlot : ItemDraggable
    {
        [SerializeField] private SVGRenderer visual;

        public void SetColor(Color color)
        {
            visual.color = color;
        }
    }
}
