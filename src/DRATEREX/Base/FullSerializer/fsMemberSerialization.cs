/*
 * Chooses which members get serialized: opted-in only, all but opted-out, or default.
 */
namespace DRATEREX.Base.FullSerializer
{
    public enum fsMemberSerialization
    {
        OptIn,
        OptOut,
        Default
    }
}
