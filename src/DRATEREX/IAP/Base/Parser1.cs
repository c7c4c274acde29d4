/*
 * Recognises a plain JSON save whose top level carries _version equal to 1, and produces it from
 * version 0. UpdatePreviousVersion reads the version 0 file into IAPItemDatabase0 with
 * JsonUtility, serializes it again with FullSerializer, adds the _version key and writes the
 * printed JSON back over the same file.
 */
using System;
using System.IO;
using DRATEREX.Base.FullSerializer;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    public class Parser1 : IParser
    {
        private const string FileName = "hemlis.panda";

        public int GetVersion() { return 1; }

        public bool CanParseCurrentFile()
        {
            try
            {
                string fileContent = Parser0.GetFileContent();
                fsData parseData   = fsJsonParser.Parse(fileContent);
                // A file without _version throws KeyNotFoundException here, which the catch turns
                // into false.
                if (parseData.AsDictionary["_version"].AsInt64 == GetVersion())
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }

            return false;
        }
        
        public void UpdatePreviousVersion()
        {
            IAPItemDatabase0 data = LoadObjectFromFile();
            
            fsSerializer serializer = new fsSerializer();
            fsData serializedData;
            serializer.TrySerialize(data.GetType(), data, out serializedData)
                .AssertSuccessWithoutWarnings();
            // Add rather than assignment, so this throws if the serialized object already has a
            // _version key.
            serializedData.AsDictionary.Add("_version", new fsData(1L));
            string dataJson = fsJsonPrinter.PrettyJson(serializedData);

            File.WriteAllText(Application.persistentDataPath + "/" + FileName, dataJson);
            IAPBaseLogger.Log(this.GetType () + " Updated Previous Data");
        }
        
        public static IAPItemDatabase0 LoadObjectFromFile()
        {
            // Stays null when reading or parsing fails; the failure is only logged.
            IAPItemDatabase0 result = null;
            try
            {
                string jsonStr = Parser0.GetFileContent();
                result = JsonUtility.FromJson<IAPItemDatabase0>(jsonStr);
            }
            catch (Exception e)
            {
                IAPBaseLogger.Log("File parsing error: " + e);
            }

            return result;
        }
    }
}
