/*
 * Reads and writes one string of data, with a hook for change notification.
 */
using System;

namespace DRATEREX.IAP.Base
{
	public interface IDataAccessor
	{
		void SetDataAlteredAction( Action action );
		
		string LoadData();
		void SaveData( string data );
		bool DataExists();
	}
}
