/*
 * Contract for cross promotion parts that need an explicit Initialize call.
 */
namespace DRATEREX.CrossPromotion
{
    public interface IInitializable
    {
        void Initialize();
    }
}
