/*
 * Holds the deserialized game name data; the constructor starts the title dictionary empty rather
 * than null.
 */
using System.Collections.Generic;

using UnityEngine;

using DRATEREX.Base.Language;

namespace DRATEREX.Town.Core
{
	public class TownGameNameData
	{
		public Games GameName;
		public int MainSceneID;
		public Dictionary<DPBaseLanguage, string> LocalisedTextDictionary;

		public TownGameNameData()
		{
			LocalisedTextDictionary = new Dictionary<DPBaseLanguage, string>();
		}
	}
}
