/*
 * A flower item showing the picture of its flower type.
 */
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemFlower : ItemDraggable
    {
        [SerializeField] private FlowerTypeEnum flowerType;
        [SerializeField] private SVGRenderer visual;
        [SerializeField] private SVGAsset[] flowerSVGs = new SVGAsset[0];

        public void SetFlowerType(FlowerTypeEnum type)
        {
            flowerType = type;
            // The enum's integer value indexes flowerSVGs. When it is past the end, for example
            // value 3 with three pictures, the type is still stored but the picture stays as it
            // was.
            if ((int)type < flowerSVGs.Length)
            {
                visual.vectorGraphics = flowerSVGs[(int)type];
            }
        }
    }
}
