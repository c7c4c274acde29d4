/*
 * Time data passed to the wait predicates: elapsedTime in total and deltaTime per update.
 */
namespace ZenvoRix.Promises {
    public struct TimeData
    {
        public float elapsedTime;
        public float deltaTime;
    }
}
