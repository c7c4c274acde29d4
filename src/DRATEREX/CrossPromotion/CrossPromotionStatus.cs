/*
 * Show and hide carry the explicit values 1 and 2, so a zero-valued field is neither.
 */
namespace DRATEREX.CrossPromotion
{
    public enum CrossPromotionStatus
    {
        Hide = 1,

        Show = 2
    }
}
