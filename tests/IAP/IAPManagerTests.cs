/*
 * Drives the game's IAPManager through the static IAP module. Each test resets the world with
 * IAPTestWorld, starts the module on backend data selling the park product, runs three frames of
 * setup, and then buys. Console output goes into log because the popup text is asserted from
 * there. Dispose puts back the console, the billing service and the backend file that StartModule
 * overwrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRATEREX.Base.IAP;
using DRATEREX.Base.Language;
using DRATEREX.IAP.Base;
using DRATEREX.IAP.Overlay.Unity;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using IAPModule = DRATEREX.IAP.IAP;

// The game's store through IAPManager, on the Google build of RuntimeSettings (the stand-in billing answers unpaid).
public class IAPManagerTests : IDisposable
{
    const string Park = "com.town.street.park";
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public IAPManagerTests()
    {
        IAPTestWorld.Reset();
        // English is set so that the popup text matches the asserted string.
        DPBaseLanguageManager.Instance.SetLanguage(DPBaseLanguage.English);
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        IAPTestWorld.SetBilling(null);
        IAPTestWorld.RestoreBackendData();
    }

    [Fact]
    public void AtStartTheModuleSetsUpItsStoreAndTheCartButtonShows()
    {
        IAPTestWorld.StartModule(Park);
        // The shop reports loading right after the module starts and is done three frames later.
        Assert.True(IAPManager.IsShopLoading());

        EngineHost.Step(3);
        IAPManager.Instance.ToggleStoreButton(true);

        Assert.False(IAPManager.IsShopLoading());
        Assert.True(UnityEngine.Object.FindObjectOfType<UnityUIStorage>().transform.Find("StarterLandscape").gameObject.activeSelf);
    }

    [Fact]
    public void APurchaseEndsUnpaidWithTheErrorPopup()
    {
        IAPTestWorld.StartModule(Park);
        EngineHost.Step(3);

        IAPModule.PurchaseItem(Park);
        EngineHost.Step(3);

        // With unpaid billing the purchase ends in the cancel popup and the park stays unbought.
        Assert.Contains("[popup] : Purchase has been cancelled. [OK]", log.ToString());
        Assert.False(IAPManager.Instance.IsItemBought(IAPItemType.StreetPark));
    }

    [Fact]
    public void APaidPurchaseIsBoughtAnnouncedAndKeptInTheEncryptedStore()
    {
        IAPTestWorld.SetBilling(new PaidBilling());
        IAPTestWorld.StartModule(Park);
        EngineHost.Step(3);
        var purchased = new List<IAPItemType>();
        // The handler collects every announced type; exactly one StreetPark must arrive.
        IAPManager.Instance.OnItemPurchased += purchased.Add;

        IAPModule.PurchaseItem(Park);
        EngineHost.Step(3);

        Assert.True(IAPManager.Instance.IsItemBought(IAPItemType.StreetPark));
        Assert.Equal(new[] { IAPItemType.StreetPark }, purchased);
        // The saved file must not contain "park" in plain text, yet IAPBaseConnector still reports
        // the product as bought.
        Assert.DoesNotContain("park", File.ReadAllText(Path.Combine(Application.persistentDataPath, DataAccessor.FileName)));
        Assert.True(new IAPBaseConnector().HasPurchasedItem(Park));
    }

    /// <summary>
    /// This billing records each id it is paid for and reports an order for it when asked later.
    /// </summary>
    class PaidBilling : IBillingService
    {
        readonly HashSet<string> owned = new HashSet<string>();
        public string FindOwnedTransaction(string productId) => owned.Contains(productId) ? "order-" + productId : null;
        public void Pay(string productId, Action<string> onPaid, Action<PurchaseFailureReason> onUnpaid)
        {
            owned.Add(productId);
            onPaid("order-" + productId);
        }
    }
}
