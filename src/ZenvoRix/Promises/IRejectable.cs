/*
 * Anything that can be failed with an Exception through Reject.
 */
using System;

namespace ZenvoRix.Promises {
    public interface IRejectable {
        void Reject(Exception ex);
    }
}
