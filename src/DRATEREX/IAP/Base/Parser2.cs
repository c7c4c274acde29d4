/*
 * Produces version 2 by moving the plain version 1 save into the encrypted store. The plain file
 * is read into IAPItemDatabase with JsonUtility, serialized with FullSerializer, stamped with
 * _version 2 and saved through DataAccessor; recognising a version 2 save is inherited from
 * EncryptedDataParser.
 */
using System;
using DRATEREX.Base.FullSerializer;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    public class Parser2 : EncryptedDataParser
    {
        public override int GetVersion() { return 2; }

        public override void UpdatePreviousVersion()
        {
            IAPItemDatabase0 dataDb = Parser1.LoadObjectFromFile();
            
            fsSerializer serializer = new fsSerializer();
            fsData serializedData;
            serializer.TrySerialize(dataDb.GetType(), dataDb, out serializedData)
                .AssertSuccessWithoutWarnings();
            // Indexer assignment adds the key or overwrites the version 1 value already there.
            serializedData.AsDictionary["_version"] = new fsData(2L);
            string dataJson = fsJsonPrinter.PrettyJson(serializedData);

            // DataAccessor.FileName equals the plain file's name, so the encrypted store is given
            // the same path the plain save was read from.
            new DataAccessor().SaveData(dataJson);
            IAPBaseLogger.Log(this.GetType() + " Updated Previous Data");
        }
        
        private static IAPItemDatabase LoadObjectFromFile()
        {
            IAPItemDatabase result = null;
            try
            {
                // The version 1 file is plain JSON, so it is read with Parser0's reader rather
                // than through the encrypted store.
                string jsonStr = Parser0.GetFileContent();
                result         = JsonUtility.FromJson<IAPItemDatabase>(jsonStr);
            }
            catch (Exception e)
            {
                IAPBaseLogger.Log("File parsing error: " + e);
            }

            return result;
        }
    }
}
