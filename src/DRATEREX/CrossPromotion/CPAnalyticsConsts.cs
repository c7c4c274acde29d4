/*
 * Holds names of analytics events and their parameter keys for the cross promotion pages, split by
 * channel: web view, Flurry and Localytics. Web view and Flurry use identical parameter key texts,
 * but the event names differ in style. Web view names are plain words, most Flurry names add a
 * page prefix with an underscore, and Localytics names use spaced words.
 */
namespace DRATEREX.CrossPromotion
{
    public static class CPAnalyticsConsts
    {
        public const string WebViewPromoFeatureBuyTap = "CrossPromoFeatureBuyTap";
        public const string WebViewPromoNormalBuyTap = "CrossPromoNormalBuyTap";
        public const string WebViewPromoFeatureVideoTap = "CrossPromoFeatureVideoTap";
        public const string WebViewPromoNormalVideoTap = "CrossPromoNormalVideoTap";
        public const string WebViewPromoNewsletterTap = "CrossPromoNewsletterTap";
        public const string WebViewPromoRateMeTap = "CrossPromoRateMeTap";
        public const string WebViewNewsPageVideoTap = "NewsPageVideoTap";
        public const string WebViewNewsPageLinkTap = "NewsPageLinkTap";

        /// <summary>
        /// Parameter keys for web view events; each value equals its Flurry counterpart below, so
        /// both channels report the same attribute names.
        /// </summary>
        public const string WebViewBundleIdentifier = "BundleIdentifier";
        public const string WebViewTileID = "TileID";
        public const string WebViewCategoryID = "CategoryID";
        public const string WebViewSliderID = "SliderID";

        public const string WebViewPageName = "PageName";

        public const string FlurryBundleIdentifier = "BundleIdentifier";
        public const string FlurryTileID = "TileID";
        public const string FlurryCategoryID = "CategoryID";
        public const string FlurrySliderID = "SliderID";

        public const string FlurryOnOffStatus = "OnOffStatus";

        /// <summary>
        /// Promo page events all share the CrossPromo_ prefix in their values.
        /// </summary>
        public const string FlurryPromoPageEnter = "CrossPromo_Enter";
        public const string FlurryPromoPageFeatureBuyTap = "CrossPromo_FeatureBuyTap";
        public const string FlurryPromoPageNormalBuyTap = "CrossPromo_NormalBuyTap";
        public const string FlurryPromoPageFeatureVideoTap = "CrossPromo_FeatureVideoTap";
        public const string FlurryPromoPageNormalVideoTap = "CrossPromo_NormalVideoTap";
        public const string FlurryPromoPageNewsletterTap = "CrossPromo_NewsletterTap";
        /// <summary>
        /// The NativeIOS variant keeps the plain rate-us event's stem and adds a suffix, so both
        /// events stay distinct.
        /// </summary>
        public const string FlurryPromoPageRateUsNativeIOSTap = "CrossPromo_RateUsTap_NativeIOS";
        public const string FlurryPromoPageRateUsTap = "CrossPromo_RateUsTap";

        public const string FlurryNewsPageEnter = "NewsPage_Enter";
        public const string FlurryNewsPageVideoTap = "NewsPage_VideoTap";
		public const string FlurryNewsPagePopupClosed = "NewsPopup_Closed";
        /// <summary>
        /// This value has no underscore and equals WebViewNewsPageLinkTap, so it differs from the
        /// other NewsPage_ events.
        /// </summary>
        public const string FlurryNewsPageLinkTap = "NewsPageLinkTap";

        /// <summary>
        /// About-us events carry the Parents_ prefix in their values, not an AboutUs prefix.
        /// </summary>
        public const string FlurryAboutUsPageTap = "Parents_Tap";
        public const string FlurryAboutUsPageEnter = "Parents_Enter";
        public const string FlurryAboutUsPagePrivacyPolicyTap = "Parents_PrivacyPolicyTap";
        public const string FlurryAboutUsPageSupportTap = "Parents_SupportTap";
        public const string FlurryAboutUsPageGameInfoTap = "Parents_GameInfoTap";
        /// <summary>
        /// The learn-more tap is reported under the name Parents_ExpandTextTap.
        /// </summary>
        public const string FlurryAboutUsPageLearnMoreTap = "Parents_ExpandTextTap";
        public const string FlurryAboutUsPageRateUsTap = "Parents_RateUsTap";
        public const string FlurryAboutUsPageRateUsNativeIOSTap = "Parents_RateUsTap_NativeIOS";
        public const string FlurryAboutUsPageNewsletterTap = "Parents_NewsletterTap";
        
        public const string FlurrySettingsPageEnter = "Settings_Enter";
        public const string FlurrySettingsPagePromoSwitch = "Settings_PromoTap";
        public const string FlurrySettingsPageResetData = "Settings_ResetData";

        /// <summary>
        /// Localytics event and attribute names are written with spaces between the words.
        /// </summary>
        public const string LocalyticsPromoPageGameTap = "Promo Page Game Tap";
        public const string LocalyticsNewsPageLinkTap = "News Page Link Tap";


        /// <summary>
        /// Boolean attribute values as upper-case text, the same strings as
        /// DPAnalyticsLocalyticsConsts.TRUE and FALSE.
        /// </summary>
        public const string LocalyticsTrue = "TRUE";
        public const string LocalyticsFalse = "FALSE";
        public const string LocalyticsFeatured = "Featured";
        public const string LocalyticsGameId = "Game Id";
        public const string LocalyticsTileId = "Tile Id";

        public const string LocalyticsPageName = "Page Name";
    }
}
