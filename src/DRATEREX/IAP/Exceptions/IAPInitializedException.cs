/*
 * Exception with a fixed Message, thrown by IAP.Initialize when it is called a second time.
 */
using System;

namespace DRATEREX.IAP.Exceptions
{
    public class IAPInitializedException : Exception
    {
        public override string Message
        {
            get { return "IAP was already initialized."; }
        }
    }
}
