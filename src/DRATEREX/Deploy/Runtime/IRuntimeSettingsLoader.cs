/*
 * Looks up a setting by string key and reports success through the bool result.
 */
namespace DRATEREX.Deploy.Runtime
{
	public interface IRuntimeSettingsLoader
	{
		bool GetValue(string key, out string value);
	}
}
