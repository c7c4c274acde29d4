/*
 * Reads and writes the current IAPItemDatabase through DataAccessor, using JsonUtility for JSON in
 * both directions. Any tamper signal from the store quits the application. Load and Save catch
 * every exception: failures are only logged, and Load then returns null.
 */
using System;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// IAP StorageIO created to handle iap related data and write them in JSON format.
    /// </summary>
    public class StorageIO
    {
        private readonly IDataAccessor _dataAccessor;

        public StorageIO()
        {
            _dataAccessor = new DataAccessor();
            // Set once here, so every later load and save uses the quitting handler.
            _dataAccessor.SetDataAlteredAction(OnDataAltered);
        }

        private static void OnDataAltered()
        {
            IAPBaseLogger.Log("Data altered. Closing app...");
            // In the Unity Editor Application.Quit is ignored, so there the alteration is only
            // logged.
            Application.Quit();
        }
        
        public bool HasCache()
        {
            // True only when both save files are on disk.
            return _dataAccessor.DataExists();
        }

        public IAPItemDatabase Load()
        {
            IAPItemDatabase result = LoadObjectFromFile();
            return result;
        }

        public void Save(IAPItemDatabase itemDB)
        {
            SaveObjectToDisk(itemDB);
        }

        #region Private Functions
        
        /// <summary>
        /// Loads the data as a JSON object, parse it into a <see cref="IAPItemDatabase"/> class object. 
        /// </summary>
        private IAPItemDatabase LoadObjectFromFile()
        {
            // Callers must handle null, which is returned when loading or parsing fails.
            IAPItemDatabase result = null;
            try
            {
                string jsonStr = _dataAccessor.LoadData();
                result = JsonUtility.FromJson<IAPItemDatabase>(jsonStr);
            }
            catch (Exception e)
            {
                IAPBaseLogger.Log("File loading error: " + e);
            }

            return result;
        }

        // Save data as JSON to local file location.
        private void SaveObjectToDisk(IAPItemDatabase itemDatabase)
        {
            try
            {
                // JsonUtility writes only fields Unity can serialize, so the saved JSON follows
                // IAPItemDatabase's serialized field names.
                string jsonStr = JsonUtility.ToJson(itemDatabase);
                _dataAccessor.SaveData(jsonStr);
            }
            catch (Exception e)
            {
                IAPBaseLogger.Log("File saving error: " + e);
            }
        }
        
        #endregion
    }
}
