/*
 * How the class picker groups the types it lists.
 */
namespace TypeReferences
{
    public enum ClassGrouping
    {
        None,
        ByNamespaceFlat
    }
}
