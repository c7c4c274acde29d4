/*
 * Produces version 3 from an encrypted version 2 save by editing the JSON tree directly, without
 * any item class. Every entry in _items gets an empty _receipt and has its five fields renamed
 * with a leading underscore, for example itemName becomes _itemName with the same value. Then
 * _version is set to 3 and the tree is saved encrypted again.
 */
using DRATEREX.Base.FullSerializer;

namespace DRATEREX.IAP.Base
{
    public class Parser3 : EncryptedDataParser
    {
        public override int GetVersion() { return 3; }

        public override void UpdatePreviousVersion()
        {
            string data = LoadData();
            
            fsData parseData = fsJsonParser.Parse(data);
            fsData localDb = parseData.AsDictionary["_items"];
            // Each item must have all five old keys and none of the new ones: a missing key throws
            // KeyNotFoundException and an existing one makes Add throw, and either aborts the
            // update before anything is saved.
            foreach (fsData localData in localDb.AsList)
            {
                localData.AsDictionary.Add("_receipt", new fsData(string.Empty));
                
                fsData itemName = localData.AsDictionary["itemName"];
                fsData itemPrice = localData.AsDictionary["itemPrice"];
                fsData typeOfProduct = localData.AsDictionary["typeOfProduct"];
                fsData id = localData.AsDictionary["id"];
                fsData isBought = localData.AsDictionary["isBought"];
                
                // Values are added under their new names before the old keys are removed; the same
                // fsData objects are reused.
                localData.AsDictionary.Add("_itemName", itemName);
                localData.AsDictionary.Add("_itemPrice", itemPrice);
                localData.AsDictionary.Add("_typeOfProduct", typeOfProduct);
                localData.AsDictionary.Add("_id", id);
                localData.AsDictionary.Add("_isBought", isBought);

                localData.AsDictionary.Remove("itemName");
                localData.AsDictionary.Remove("itemPrice");
                localData.AsDictionary.Remove("typeOfProduct");
                localData.AsDictionary.Remove("id");
                localData.AsDictionary.Remove("isBought");
            }
            
            parseData.AsDictionary["_version"] = new fsData(3L);
            
            new DataAccessor().SaveData(fsJsonPrinter.PrettyJson(parseData));
            IAPBaseLogger.Log(this.GetType () + " Updated Previous Data");
        }
    }
}
