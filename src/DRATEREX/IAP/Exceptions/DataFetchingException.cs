/*
 * Exception whose Message is a fixed text about failing to fetch a UI item element.
 */
using System;

namespace DRATEREX.IAP.Exceptions
{
    public class DataFetchingException : Exception
    {
        public override string Message
        {
            get { return "An error happened when fetching a UIItem element."; }
        }
    }
}
