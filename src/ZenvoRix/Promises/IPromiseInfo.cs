/*
 * Read-only identity of a promise: a numeric Id and a Name.
 */
namespace ZenvoRix.Promises {
    public interface IPromiseInfo {
        int Id { get; }
        string Name { get; }
    }
}
