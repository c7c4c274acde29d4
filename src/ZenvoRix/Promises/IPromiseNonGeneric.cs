/*
 * A promise that settles with no value.
 */
namespace ZenvoRix.Promises
{
    public interface IPromise
    {
    }
}
