/*
 * Static entry point of the in-app purchase module. Initialize builds the input processor and
 * starts the loading Flow, and the public show, hide and purchase calls forward to that processor.
 * A listener set through Listener is held in a null-tolerant wrapper that the processor receives,
 * so it may be assigned before or after Initialize. The logging switch is remembered so that it
 * also applies to the logger Initialize installs.
 */
using DRATEREX.Base;
using DRATEREX.IAP.Overlay;
using JetBrains.Annotations;

namespace DRATEREX.IAP
{
    public static class IAP
    {
        public const string IAPModuleKey = "DPIAP";
        public const int BackendVersion = 1;

        public const string SplashscreenAccessPoint = "Start";

        static readonly IAPNullableListener IAPNullableListener = new IAPNullableListener();

        private static IAPInputProcessor _iapInputProcessor;

        private static ILogger _logger;
        private static bool _loggerEnabled;

        [PublicAPI]
        public static IIAPListener Listener { set { IAPNullableListener.Listener = value; } }

        /// <summary>
        /// These forwarding calls dereference the processor created in Initialize, so Initialize
        /// must have run first.
        /// </summary>
        [PublicAPI]
        public static void ShowStarterUI()
        {
            _iapInputProcessor.ShowStarterUI();
        }

        [PublicAPI]
        public static void HideStarterUI()
        {
            _iapInputProcessor.HideStarterUI();
        }

        [PublicAPI]
        public static void ShowStoreUI(string accessPoint)
        {
            _iapInputProcessor.ShowStoreUI(accessPoint);
        }

        [PublicAPI]
        public static void HideStoreUI()
        {
            _iapInputProcessor.HideStoreUI();
        }

        [PublicAPI]
        public static void PurchaseItem(string itemID)
        {
            _iapInputProcessor.PurchaseItemOutsideOfUI(itemID);
        }

        [PublicAPI]
        public static bool HasPurchasedItem(string itemID)
        {
            return _iapInputProcessor.HasPurchasedItem(itemID);
        }

        /// <summary>
        /// Enable logs.
        /// </summary>
        [PublicAPI]
        public static void ToggleLog(bool enabled)
        {
            // Stored so that InitializeLogger can apply the same setting to a logger installed
            // later.
            _loggerEnabled = enabled;
            Logger.Toggle(enabled);
        }

        /// <summary>
        /// Initialize IAP
        /// </summary>
        /// <param name="iapBaseConnector">Connector used to communicate with Unity IAP</param>
        /// <param name="platformProvider">Provides platform related components</param>
        public static void Initialize(IDPBaseProxy dpBaseProxy, IIAPBaseConnector iapBaseConnector, IPlatformProvider platformProvider)
        {
            // Only the first call builds anything; any later call logs and throws
            // IAPInitializedException.
            if (_iapInputProcessor == null)
            {
                DPBase.Instance.RuntimeCoreData.iapInformationData.version = IAPModuleVersion.IAPVersion;

                // The platform logger replaces the default one before anything else logs, so the
                // Initialize message below goes to it.
                InitializeLogger(platformProvider.Logger);
                Logger.Log("Initialize IAP");
                Analytics.Initialize(platformProvider.AnalyticEventLogger);
                _iapInputProcessor = new IAPInputProcessor(platformProvider, iapBaseConnector, IAPNullableListener, dpBaseProxy);
                Popup.SetUp(platformProvider.PopupDisplayer, platformProvider.Translator);
                // Flow is started last, after the processor, analytics and popups exist, because
                // its callbacks reach the processor.
                var flow = new Flow(platformProvider, iapBaseConnector, _iapInputProcessor);
                flow.Start();
            }
            else
            {
                Logger.Log("IAP already Initialized");
                throw new Exceptions.IAPInitializedException();
            }
        }

        private static void InitializeLogger(ILogger logger)
        {
            Logger = logger;
            Logger.Toggle(_loggerEnabled);
        }

        public static ILogger Logger
        {
            get
            {
                // Until Initialize installs the platform logger, an InternalLogger is created on
                // first use, so the getter always returns a logger.
                if(_logger == null)
                {
                    _logger = new InternalLogger();
                }
                return _logger;
            }
            private set { _logger = value; }
        }
    }
}
