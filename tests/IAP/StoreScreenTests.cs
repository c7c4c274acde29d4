/*
 * Drives the DPIAP store UI through the static IAP module. The constructor swaps in an iOS
 * runtime-settings loader, sets French, adds an EventSystem and captures the console; Dispose puts
 * the loader, billing and backend file back. Start writes backend data for two products, or
 * deletes the file, then loads the module and runs five frames. View finds UI objects by path
 * under UnityUIStorage, Items lists the store's UIItem transforms, and Tap touches the center of a
 * RectTransform and runs two frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DPParentsLock;
using DRATEREX.Base.IAP;
using DRATEREX.Base.Language;
using DRATEREX.Deploy.Runtime;
using DRATEREX.IAP.Overlay.Unity;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;
using IAPModule = DRATEREX.IAP.IAP;

// The store screen as the DPIAP module starts it, on an iOS build (restore shown) with French as
// the player's language. The backend data is the "iapData" text the framework serves.
public class StoreScreenTests : IDisposable
{
    static readonly string BackendFile = Path.Combine(AppContext.BaseDirectory, "Resources", "iapData.json");
    static readonly FieldInfo Billing = typeof(IBillingService).Assembly.GetType("UnityEngine.Purchasing.BillingStore")
        .GetField("billing", BindingFlags.NonPublic | BindingFlags.Static);
    /// <summary>
    /// The loader and billing found before each test are kept so that Dispose can restore them.
    /// </summary>
    readonly IRuntimeSettingsLoader build = BuildChecker.Loader;
    readonly object billing = Billing.GetValue(null);
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public StoreScreenTests()
    {
        IAPTestWorld.Reset();
        IAPTestWorld.NewModule();
        BuildChecker.Loader = new IOSBuild();
        DPBaseLanguageManager.Instance.SetLanguage(DPBaseLanguage.French);
        // Unity UI only receives pointer events when an EventSystem is in the scene.
        new GameObject("EventSystem", typeof(EventSystem));
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        BuildChecker.Loader = build;
        Billing.SetValue(null, billing);
        IAPTestWorld.RestoreBackendData();
    }

    [Fact]
    public void CartButtonShowsAndHidesWithItsBadge()
    {
        Start();
        IAPModule.ShowStarterUI();
        Assert.True(View("StarterLandscape").activeSelf);
        // The badge shows because the backend data sets ExclamationPointDisplayed.
        Assert.True(View("StarterLandscape/ShopButton/ExclamationPoint").activeSelf);

        IAPModule.HideStarterUI();
        Assert.False(View("StarterLandscape").activeSelf);
    }

    [Fact]
    public void TappingTheCartOpensTheStoreWithItemsAndImagesAndCloseBringsTheCartBack()
    {
        Start();
        IAPModule.ShowStarterUI();
        Tap("StarterLandscape/ShopButton");
        EngineHost.Advance(2f);

        Assert.False(View("StarterLandscape").activeSelf);
        var items = Items();
        // Items appear in Placement order, 0 then 1.
        Assert.Equal(new[] { "Town", "Mall" }, items.Select(i => i.Find("Title").GetComponent<UnityEngine.UI.Text>().text));
        Assert.All(items, i => Assert.NotNull(i.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite));

        Tap("StoreLandscape/CloseButton");
        Assert.False(View("StoreLandscape").activeSelf);
        Assert.True(View("StarterLandscape").activeSelf);
    }

    [Fact]
    public void AnImageWhoseDiskLoadFailedOnceShowsWhenTheStoreOpensAgain()
    {
        Start();
        EngineHost.Advance(1f);
        // Both items share one image path, and after one second exactly one cached image file
        // exists.
        string cached = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "DPIAP", "Images")).Single();
        // The file is held open with FileShare.None while the store opens, so that first disk load
        // of the image fails.
        using (File.Open(cached, FileMode.Open, FileAccess.Read, FileShare.None))
            IAPModule.ShowStoreUI(IAPModule.SplashscreenAccessPoint);
        Tap("StoreLandscape/CloseButton");

        // The store is reopened after the handle is released, and within 3 seconds every item has
        // its sprite.
        IAPModule.ShowStoreUI(IAPModule.SplashscreenAccessPoint);
        EngineHost.Advance(3f);
        Assert.All(Items(), i => Assert.True(i.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite != null));
    }

    [Fact]
    public void BuyingPassesTheParentalGateAndEndsUnpaidWithAPopupInThePlayersLanguage()
    {
        Start();
        IAPModule.ShowStoreUI(IAPModule.SplashscreenAccessPoint);
        // Buying the Mall item first shows the parental gate.
        Tap(Items()[1].Find("BuyButton"));
        Assert.True(DPParentsLockManager.IsActiveAndVisible);
        // A wrong answer ends the attempt without any popup.
        AppLinkTests.TapParentsLockAnswer(false);
        EngineHost.Step(5);
        Assert.DoesNotContain("[popup]", log.ToString());

        Tap(Items()[1].Find("BuyButton"));
        AppLinkTests.TapParentsLockAnswer(true);
        EngineHost.Step(5);
        // After the right answer, unpaid billing ends with the cancel popup in French, and the
        // item is not greyed out.
        Assert.Contains("[popup] : L'achat a été annulé. [OK]", log.ToString());
        Assert.False(Items()[1].Find("GreyedOut").gameObject.activeSelf);
    }

    [Fact]
    public void APaidItemIsGreyedOut()
    {
        // The paying billing is set before Start, so the module uses it from the beginning.
        Billing.SetValue(null, new PaidBilling());
        Start();
        IAPModule.ShowStoreUI(IAPModule.SplashscreenAccessPoint);
        Tap(Items()[1].Find("BuyButton"));
        AppLinkTests.TapParentsLockAnswer(true);
        EngineHost.Step(5);

        Assert.True(Items()[1].Find("GreyedOut").gameObject.activeSelf);
        Assert.True(IAPModule.HasPurchasedItem("com.town.mall"));
    }

    [Fact]
    public void RestoreShowsItsResultPopup()
    {
        Start();
        IAPModule.ShowStoreUI(IAPModule.SplashscreenAccessPoint);
        Tap("StoreLandscape/RestoreButton");
        EngineHost.Step(5);
        // Restore shows its failure popup in French.
        Assert.Contains("[popup] : Nous n'avons pas pu nous connecter à Internet", log.ToString());
    }

    [Fact]
    public void WithoutBackendDataTheNoInternetIndicatorShowsAndSetupIsRetried()
    {
        Start(false);
        IAPModule.ShowStoreUI(IAPModule.SplashscreenAccessPoint);
        // With no backend file, after 4.5 seconds the no-internet indicator shows and the store
        // lists no items.
        EngineHost.Advance(4.5f);
        Assert.True(View("StoreLandscape/NoInternetIndicator").activeSelf);
        Assert.Empty(Items());

        // Once the data is written, the next setup attempt within 4.5 seconds fills both items and
        // hides the indicator.
        WriteBackendData();
        EngineHost.Advance(4.5f);
        Assert.False(View("StoreLandscape/NoInternetIndicator").activeSelf);
        Assert.Equal(2, Items().Length);
    }

    static void Start(bool withBackendData = true)
    {
        if (withBackendData) WriteBackendData(); else File.Delete(BackendFile);
        new DPIAPModuleProxy().LoadAndInitializeModule();
        EngineHost.Step(5);
    }

    static void WriteBackendData()
    {
        string image = Path.Combine(Application.persistentDataPath, "item.png");
        // A 4 by 4 PNG is written for both items to use as their image.
        File.WriteAllBytes(image, new Texture2D(4, 4).EncodeToPNG());
        // Builds one product record whose image path is the file URI of that PNG.
        object Item(string id, string title, string size, int placement) => new
        {
            ID = id, ItemType = "NonConsumable", Price = "$1.99",
            AccessPointConfigs = new[] { new { ID = "Start", Placement = placement, ItemSize = size, Title = new { Text = title }, Description = new { Text = "" },
                BuyButtonData = new { LabelData = new { Text = "" } }, ImagePath = new Uri(image).AbsoluteUri, Sticker = new { LabelData = new { Text = "" } } } }
        };
        File.WriteAllText(BackendFile, JsonConvert.SerializeObject(new
        {
            BackendVersion = 1, ExclamationPointDisplayed = true,
            BackendItemDatas = new[] { Item("com.town.all", "Town", "Large", 0), Item("com.town.mall", "Mall", "Small", 1) }
        }));
    }

    static GameObject View(string path) => UnityEngine.Object.FindObjectOfType<UnityUIStorage>().transform.Find(path).gameObject;

    static Transform[] Items() => View("StoreLandscape/ScrollingCanvas/ScrollView/Content/Items").GetComponentsInChildren<UIItem>()
        .Select(i => i.transform).ToArray();

    static void Tap(string path) => Tap(View(path).transform);

    static void Tap(Transform target)
    {
        var corners = new Vector3[4];
        ((RectTransform)target).GetWorldCorners(corners);
        // corners[0] is the bottom-left and corners[2] the top-right world corner, so their
        // midpoint is the center.
        EngineHost.Tap((corners[0] + corners[2]) / 2f);
        EngineHost.Step(2);
    }

    class IOSBuild : IRuntimeSettingsLoader
    {
        public bool GetValue(string key, out string value)
        {
            // Only the Platform key is answered, with IOS; every other key reports not found.
            value = "IOS";
            return key == "Platform";
        }
    }

    class PaidBilling : IBillingService
    {
        /// <summary>
        /// This billing reports nothing as owned and pays every request at once.
        /// </summary>
        public string FindOwnedTransaction(string productId) => null;
        public void Pay(string productId, Action<string> onPaid, Action<PurchaseFailureReason> onUnpaid) => onPaid("order-" + productId);
    }
}
