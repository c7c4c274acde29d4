/*
 * Supplies the IAP overlay with Unity implementations of its platform services. One instance of
 * each service is created in the constructor and exposed through properties with private setters.
 * Platform is not cached: each read asks BuildChecker for the current platform again.
 */
using DRATEREX.Deploy.Platforms;
using DRATEREX.Deploy.Runtime;
using DRATEREX.IAP.Overlay.UI;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class UnityPlatformProvider : IPlatformProvider
    {
        /// <summary>
        /// All ten services are created eagerly, so a provider is fully populated as soon as it is
        /// constructed. Because the setters are private, outside code cannot replace any of these
        /// instances afterwards.
        /// </summary>
        public UnityPlatformProvider()
        {
            Scheduler         = new Scheduler();
            UILoader          = new UILoader();
            SpriteLoader      = new SpriteLoader();
            Logger            = new IAPLogger();
            IAPDataLoader     = new IAPDataLoader();
            ParentLocker      = new ParentLocker();
            ScreenInfo        = new ScreenInfo();
            Translator        = new UnityTranslator();
            PopupDisplayer    = new PopupDisplayer();
            AnalyticEventLogger = new AnalyticEventLogger();
        }


        #region IPlatformProvider

        public IScheduler       Scheduler           { get; private set; }
        public IUILoader        UILoader            { get; private set; }
        public ISpriteLoader    SpriteLoader        { get; private set; }
        public ILogger          Logger              { get; private set; }
        public IIAPDataLoader   IAPDataLoader       { get; private set; }
        public IParentLocker    ParentLocker        { get; private set; }
        public IScreenInfo      ScreenInfo          { get; private set; }
        public ITranslator      Translator          { get; private set; }
        public IPopupDisplayer  PopupDisplayer      { get; private set; }
        public IAnalyticEventLogger AnalyticEventLogger { get; private set; }

        #endregion


        public IPlatform Platform => BuildChecker.GetPlatform();
    }
}
