/*
 * Versioned parser: reports its version, checks the current file and upgrades older data.
 */
namespace DRATEREX.IAP.Base
{
	public interface IParser
	{
		int GetVersion();
		bool CanParseCurrentFile();
		void UpdatePreviousVersion();
	}
}
