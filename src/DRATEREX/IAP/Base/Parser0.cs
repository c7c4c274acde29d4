/*
 * Recognises the version 0 save: a plain JSON file read straight from persistentDataPath whose
 * only top-level key is _items. GetFileContent is shared by the later plain-file parsers, and
 * UpdatePreviousVersion does nothing because there is no earlier step to convert from.
 */
using System;
using System.IO;
using DRATEREX.Base.FullSerializer;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// Old saving system for IAP.
    /// </summary>
    public class Parser0 : IParser
    {
        private const string FileName = "hemlis.panda";
        
        public int GetVersion() { return 0; }
        public bool CanParseCurrentFile()
        {
            try
            {
                string fileContent = GetFileContent();
                fsData parseData = fsJsonParser.Parse(fileContent);
                System.Collections.Generic.Dictionary<string, fsData> keys = parseData.AsDictionary;
                // Exactly one key is required, so a file that also carries _version is left to
                // later parsers.
                bool hasItemsKeys = keys.Count == 1 && parseData.AsDictionary.ContainsKey("_items");
                return hasItemsKeys;
            }
            catch (Exception e)
            {
                IAPBaseLogger.Log("The parser "+ this.GetType() +" could not parse data, will try with more recent one. Exception thrown was : \n" + e);
                return false;
            }
        }
        
        public static string GetFileContent()
        {
            var file = Application.persistentDataPath + "/" + FileName;
            string jsonStr = string.Empty;
            
            // A missing file gives an empty string rather than an exception.
            if (File.Exists(file))
            {
                jsonStr = File.ReadAllText(Application.persistentDataPath + "/" + FileName);
            }

            return jsonStr;
        }
        
        public void UpdatePreviousVersion()
        {
            // Version 0 is the oldest format; there is no previous version to update.
        }
    }
}
