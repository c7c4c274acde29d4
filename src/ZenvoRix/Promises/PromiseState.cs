/*
 * Lifecycle of a promise; Pending is 0, so a default state is Pending.
 */
namespace ZenvoRix.Promises {
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }
}
