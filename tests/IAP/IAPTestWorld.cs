using System;
using System.IO;
using UnityEngine;

// A fresh device for each IAP test: empty data folder, empty scene.
static class IAPTestWorld
{
    public static void Reset()
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "town-iap-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(EngineHost.DataPath);
        EngineHost.Reset();
    }
}
