/*
 * Base for parsers whose saves sit in the encrypted store rather than in a plain file. LoadData
 * reads through a fresh DataAccessor whose alteration callback throws DataAlteredExcetion instead
 * of quitting the app as StorageIO does. CanParseCurrentFile parses the loaded JSON and matches
 * its _version field against GetVersion.
 */
using DRATEREX.Base.FullSerializer;

namespace DRATEREX.IAP.Base
{
    public abstract class EncryptedDataParser : IParser
    {
        public abstract int GetVersion();
        public abstract void UpdatePreviousVersion();
        
        /// <summary>
        /// Load a file from disk that is assumed to be encrypted. Throws a
        /// <see cref="DataAlteredExcetion"/> when the data seems to have been
        /// altered from outside.
        /// </summary>
        protected static string LoadData()
        {
            IDataAccessor data = new DataAccessor();
            data.SetDataAlteredAction(() =>
            {
                throw new DataAlteredExcetion();
            });

            return data.LoadData();
        }
        
        public bool CanParseCurrentFile()
        {
            try
            {
                string fileContent = LoadData();
                // An empty or missing save matches no version.
                if (string.IsNullOrEmpty(fileContent) == false)
                {
                    fsData parseData = fsJsonParser.Parse(fileContent);
                    if (parseData.AsDictionary["_version"].AsInt64 == this.GetVersion())
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception e)
            {
                IAPBaseLogger.Log("Exception raised when trying to parse iap data. " +
                                  "It is not necessary an error, it could be that the data needs to be updated to a more " +
                                  "recent version which is handled automatically by the application \n" + e.Message + "\n" + e.StackTrace);
                return false;
            }
            return false;
        }
    }
}
