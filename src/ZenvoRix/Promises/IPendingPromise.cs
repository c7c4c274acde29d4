/*
 * Producer side of a promise: Resolve settles it and Reject comes from IRejectable.
 */
namespace ZenvoRix.Promises {
    public interface IPendingPromise : IRejectable
    {
        void Resolve();
    }

    public interface IPendingPromise<PromisedT> : IRejectable {
        void Resolve(PromisedT value);
    }
}
