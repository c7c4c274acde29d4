/*
 * An item an animal wears (hat, glasses); it keeps the state it was saved in when it comes back.
 */
namespace DRATEREX.Town.Core
{
    public class ItemWearable : ItemDraggable
    {
    }
}
