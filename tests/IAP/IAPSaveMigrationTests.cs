/*
 * Writes an IAP save in format version 0, 1 or 2, loads it from disk, and checks that the single
 * item keeps its id, price and bought flag and that Parser3 can parse the file afterwards.
 */
using System.IO;
using DRATEREX.IAP.Base;
using UnityEngine;
using Xunit;

public class IAPSaveMigrationTests
{
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void OlderSaveIsMigratedToVersion3OnLoad(int version)
    {
        IAPTestWorld.Reset();
        string save = "{\"_items\":[{\"isBought\":true,\"itemName\":\"Park\",\"itemPrice\":\"$1.99\",\"typeOfProduct\":\"NonConsumable\",\"id\":\"com.town.park\"}]"
                      + (version > 0 ? ",\"_version\":" + version : "") + "}";
        // Versions 0 and 1 go to the file as plain text; version 2 is written through
        // DataAccessor.SaveData.
        if (version < 2)
            File.WriteAllText(Path.Combine(Application.persistentDataPath, DataAccessor.FileName), save);
        else
            new DataAccessor().SaveData(save);

        IAPItemDatabase database = new StorageAction(new StorageIO()).LoadFromDisk();

        IAPVendorData item = Assert.Single(database.GetItems());
        Assert.Equal(("com.town.park", "$1.99", true), (item.ID, item.ItemPrice, item.IsBought));
        Assert.True(new Parser3().CanParseCurrentFile());
    }
}
