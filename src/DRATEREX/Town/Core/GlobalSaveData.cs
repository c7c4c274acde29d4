/*
 * Saved time state, stored per string key.
 */
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
	public struct GlobalSaveData
	{	
		public Dictionary<string, TimeState> TimeState;
	}
}
