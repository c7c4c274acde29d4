using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DRATEREX.Base.IAP;
using DRATEREX.Town.Core;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using IAPModule = DRATEREX.IAP.IAP;

// A fresh device for each IAP test: empty data folder, empty scene.
static class IAPTestWorld
{
    static readonly FieldInfo Billing = typeof(IBillingService).Assembly.GetType("UnityEngine.Purchasing.BillingStore")
        .GetField("billing", BindingFlags.NonPublic | BindingFlags.Static);
    static readonly object Unpaid = Billing.GetValue(null);
    public static readonly string BackendFile = Path.Combine(AppContext.BaseDirectory, "Resources", "iapData.json");
    static string shippedBackendData;

    public static void Reset()
    {
        shippedBackendData ??= File.ReadAllText(BackendFile);
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "town-iap-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(EngineHost.DataPath);
        EngineHost.Reset();
    }

    // The IAP module is static: the framework starts it anew in each test's world.
    public static void NewModule() => typeof(IAPModule).GetField("_iapInputProcessor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

    // Puts back the backend data that ships with the game.
    public static void RestoreBackendData() => File.WriteAllText(BackendFile, shippedBackendData);

    // The billing service of the device: a paying one for this test, the stand-in's unpaid one otherwise.
    public static void SetBilling(IBillingService billing) => Billing.SetValue(null, billing ?? Unpaid);

    // The DPIAP module as DPBase starts it, on backend data selling the products, and the game's IAPManager.
    public static void StartModule(params string[] productIds)
    {
        NewModule();
        File.WriteAllText(BackendFile, JsonConvert.SerializeObject(new
        {
            BackendVersion = 1,
            BackendItemDatas = productIds.Select(id => new
            {
                ID = id, ItemType = "NonConsumable", Price = "$1.99",
                AccessPointConfigs = new[] { new { ID = IAPModule.SplashscreenAccessPoint, ImagePath = "file:///" + id + ".png", Title = new { Text = id },
                    Description = new { Text = "" }, BuyButtonData = new { LabelData = new { Text = "" } }, Sticker = new { LabelData = new { Text = "" } } } }
            })
        }));
        new DPIAPModuleProxy().LoadAndInitializeModule();
        _ = IAPManager.Instance;
    }
}
