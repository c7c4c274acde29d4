/*
 * Identifies the cross promotion sections: news, promo, about us, settings and main. CPNews is the
 * zero default.
 */
namespace DRATEREX.CrossPromotion
{
    public enum CPModuleType
    {
        CPNews,
        CPPromo,
        CPAboutUs,
        CPSettings,
        CPMain
    }
}
