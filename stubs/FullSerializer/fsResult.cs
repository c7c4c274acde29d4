// Stand-in for FullSerializer's fsResult: the outcome of a serializer call.
using System;

namespace FullSerializer
{
    public struct fsResult
    {
        private string _error;

        internal static fsResult Success => default(fsResult);

        internal static fsResult Fail(string error) => new fsResult { _error = error };

        public bool Succeeded => _error == null;

        public bool Failed => _error != null;

        public Exception AsException => new Exception(Failed ? _error : "Only a failed result can be converted to an exception");

        /// <summary>
        /// This stub keeps no warnings, so this throws only on failure, unlike FullSerializer.
        /// </summary>
        public fsResult AssertSuccessWithoutWarnings()
        {
            if (Failed) throw AsException;
            return this;
        }
    }
}
