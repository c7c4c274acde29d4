/*
 * Reads the game name JSON from a Resources text asset and deserializes it with FullSerializer
 * into TownGameNameData.
 */
using System;

using UnityEngine;

using DRATEREX.Base.Language;
using DRATEREX.Deploy.FullSerializer;

namespace DRATEREX.Town.Core
{
	public class TownGameNameDataLoader
    {
		private const string FILE_PATH = "TownGameNameData";

		private static string FilePath
		{
			get
			{
				return Application.dataPath + "/Resources/TownGameNameData.json";
			}
		}

		/// <summary>
		/// An exception is logged rather than thrown, and returnData is returned as it stands,
		/// which is the constructor's default when parsing fails.
		/// </summary>
		public TownGameNameData ConvertStringData(string jsonInText)
		{
			TownGameNameData returnData = new TownGameNameData();
			try
			{
				fsData fsdata = fsJsonParser.Parse(jsonInText);
				fsSerializer serializer = new fsSerializer();
				serializer.TryDeserialize(fsdata, ref returnData);
			}
			catch (Exception e)
			{
				Debug.LogError(typeof(TownGameNameDataLoader) + ": failed to convert the data file. exception is " + e);
			}

			return returnData;
		}

		public TownGameNameData Load()
		{
			// The asset name has no extension, as Resources.Load requires, and the file must exist
			// under a Resources folder.
			TextAsset text = Resources.Load<TextAsset>(FILE_PATH);
			return ConvertStringData(text.text);
		}
	}
}
