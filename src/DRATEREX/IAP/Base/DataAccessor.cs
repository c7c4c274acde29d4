/*
 * Stores one JSON string through ObscuredPrefs, which is given two paths under persistentDataPath:
 * the KeyName file first and the FileName file second. LoadData and SaveData both use FileName as
 * the prefs key. Tamper signals are forwarded to an action the caller supplies, so each caller
 * decides how to react. DataExists requires both files, and StaticDeleteData removes both without
 * needing an instance.
 */
using System.IO;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// Save data will be saved in two files :
    /// <para>  "hemlis.panda" : encrypted data</para>
    /// <para>  "nyckel.panda" : contains the key to decrypt it</para>
    /// </summary>
    public class DataAccessor : IDataAccessor
    {
        public const string FileName = "hemlis.panda";
        private const string KeyName = "nyckel.panda";

        private readonly ObscuredPrefs _prefs;
        
        public DataAccessor()
        {
            _prefs = new ObscuredPrefs(
                new EncryptedDataClient(
                    Path.Combine(UnityEngine.Application.persistentDataPath, KeyName),
                    Path.Combine(UnityEngine.Application.persistentDataPath, FileName)));

            
            // On Android, the data is locked to the device.
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                _prefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Strict;
        }

        public void SetDataAlteredAction(System.Action onDataAltered)
        {
            // Both tamper signals go to the same action, so a caller cannot tell a changed value
            // from saves that look foreign.
            _prefs.onAlterationDetected = onDataAltered;
            _prefs.onPossibleForeignSavesDetected = onDataAltered;
        }

        public string LoadData()
        {
            string rawData = _prefs.GetString(FileName);
            IAPBaseLogger.Log($"Load data : {rawData}");
            return rawData;
        }

        public void SaveData(string data)
        {
            IAPBaseLogger.Log($"Save data : {data}");
            _prefs.SetString(FileName, data);
        }

        /// <summary>
        /// Static, so the save can be wiped without building ObscuredPrefs; File.Delete does not
        /// throw when a file is already missing.
        /// </summary>
        public static void StaticDeleteData()
        {
            File.Delete(Path.Combine(UnityEngine.Application.persistentDataPath, FileName));
            File.Delete(Path.Combine(UnityEngine.Application.persistentDataPath, KeyName));
        }

        public bool DataExists()
        {
            // A save with only one of the two files counts as absent.
            return File.Exists(Path.Combine(UnityEngine.Application.persistentDataPath, FileName))
                   && File.Exists(Path.Combine(UnityEngine.Application.persistentDataPath, KeyName));
        }
    }
}
