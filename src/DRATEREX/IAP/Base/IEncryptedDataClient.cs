/*
 * String key-value storage whose GetString takes a fallback that is empty by default.
 */
namespace DRATEREX.IAP.Base
{
	public interface IEncryptedDataClient
	{
		void SetString( string key, string value );
		string GetString( string key, string defaultValue = "" );
		bool HasKey( string key );
		void DeleteKey( string key );
	}
}
