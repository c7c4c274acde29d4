/*
 * Runs a callback after a delay; the returned id cancels it through Stop.
 */
using System;

namespace DRATEREX.IAP.Overlay
{
	public interface IScheduler
	{
		int WaitSeconds( float seconds, Action onTimeOver );
		void Stop( int id );
	}
}
