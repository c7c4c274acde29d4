/*
 * What the stores and the connector do with the IAP save: check for it, load it and write it.
 * Loading first brings a save of an older format up to the current one.
 */
namespace DRATEREX.IAP.Base
{
    public class StorageAction
    {
        private readonly StorageIO _storageIO;

        public StorageAction(StorageIO storageIO)
        {
            _storageIO = storageIO;
        }

        public bool HasCache()
        {
            return _storageIO.HasCache();
        }

        /// <summary>
        /// Null when there is no save or it cannot be read.
        /// </summary>
        public IAPItemDatabase LoadFromDisk()
        {
            DataUpdater.UpdateData();
            return _storageIO.Load();
        }

        public void SaveToDisk(IAPItemDatabase itemDatabase)
        {
            _storageIO.Save(itemDatabase);
        }
    }
}
