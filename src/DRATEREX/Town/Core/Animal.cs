/*
 * Shell of the animal item with only what the item framework needs: the type that hands, portals,
 * slots and doors recognise an animal by.
 */
namespace DRATEREX.Town.Core
{
    public class Animal : ItemDraggable
    {
    }
}
