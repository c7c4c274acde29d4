/*
 * Timing passed to timer predicates: total elapsed time and the current tick's delta.
 */
namespace DRATEREX.IAP.Promises
{
	public struct TimeData
	{
		public float elapsedTime;
		public float deltaTime;
	}
}
