/*
 * Bundles the services the IAP overlay depends on, so one provider object supplies them all:
 * scheduling, UI and sprite loading, logging, backend data, parental lock, popups, translation,
 * screen info, analytics and platform.
 */
using DRATEREX.Deploy.Platforms;
using DRATEREX.IAP.Overlay;
using DRATEREX.IAP.Overlay.Data;
using DRATEREX.IAP.Overlay.UI;

namespace DRATEREX.IAP
{
	public interface IPlatformProvider
	{
		IScheduler Scheduler { get; }
		IUILoader UILoader { get; }
		ISpriteLoader SpriteLoader { get; }
		ILogger Logger { get; }
		IIAPDataLoader IAPDataLoader { get; }
		IParentLocker ParentLocker { get; }
		IPopupDisplayer PopupDisplayer { get; }
		ITranslator Translator { get; }
		IScreenInfo ScreenInfo { get; }
		IAnalyticEventLogger AnalyticEventLogger { get; }
		IPlatform Platform { get; }
	}
}
