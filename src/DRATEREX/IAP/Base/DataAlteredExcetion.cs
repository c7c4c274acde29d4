/*
 * Exception thrown from the tamper callback that EncryptedDataParser installs while loading.
 */
using System;

namespace DRATEREX.IAP.Base
{
    public class DataAlteredExcetion : Exception
    {
        public override string Message => "The data is different from the original one.";
    }
}
