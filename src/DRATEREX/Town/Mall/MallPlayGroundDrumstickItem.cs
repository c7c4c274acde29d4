/*
 * Draggable item type that adds no behaviour of its own beyond ItemDraggable.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallPlayGroundDrumstickItem : ItemDraggable
    {
    }
}
