/*
 * Message logging that can be switched on or off.
 */
namespace DRATEREX.IAP.Overlay
{
	public interface ILogger
	{
		bool Enabled { get; }

		void Toggle( bool enabled );
		void Log( string logMessage );
	}
}
