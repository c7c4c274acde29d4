/*
 * Direction of a cross promotion transition: none, in or out.
 */
namespace DRATEREX.CrossPromotion.Core
{
    public enum AnimationType
    {
        NONE,
        IN,
        OUT
    }
}
