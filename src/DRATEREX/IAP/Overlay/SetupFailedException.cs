/*
 * Exception carrying the InitializeIAPBaseError from a failed store setup; Flow reads Error to
 * report the cause, and Message includes the error value.
 */
using System;
using DRATEREX.IAP.Base;

namespace DRATEREX.IAP.Overlay
{
    public class SetupFailedException : Exception
    {
        private readonly InitializeIAPBaseError _error;

        public SetupFailedException(InitializeIAPBaseError error)
        {
            _error = error;
        }

        public InitializeIAPBaseError Error
        {
            get
            {
                return _error;
            }
        }

        public override string Message
        {
            get { return "IAP Base initialization failed with error " + _error; }
        }

        
    }
}
