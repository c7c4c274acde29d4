/*
 * Waits that return promises, settled by time or by a TimeData predicate; Update(deltaTime) is the
 * only member that receives elapsed time.
 */
using System;

namespace ZenvoRix.Promises {
    public interface IPromiseTimer {
        IPromise WaitFor(float seconds);
        IPromise WaitUntil(Func<TimeData, bool> predicate);
        IPromise WaitWhile(Func<TimeData, bool> predicate);
        void Update(float deltaTime);
    }
}
