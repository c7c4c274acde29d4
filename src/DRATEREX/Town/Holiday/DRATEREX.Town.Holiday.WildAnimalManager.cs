/*
 * A lazily loaded asset holding the animation clips and collider settings for each wild-animal
 * type. The first access to Instance loads it from the resource path and caches it in a static
 * field.
 */
namespace DRATEREX.Town.Holiday
{
	using UnityEngine;
	using System.Collections.Generic;
	using SVGImporter;
	using ZenvoRix;
	
	[CreateAssetMenu]
	public class WildAnimalManager : ScriptableObject
	{
		public WildAnimalManager()
		{
		}
		
		public static WildAnimalManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = ResourceManager.GetObject<WildAnimalManager>(location);
				}
				return instance;
			}
		}
		
		public static WildAnimalManager.WildAnimalData GetWildAnimalData(WildAnimalTypes type)
		{
			// List.Find on a list of structs returns a default entry, with null clip lists, when
			// no type matches. UpdateVisual reports that case as missing svg data.
			return Instance.listWildAnimalData.Find(data => data.type == type);
		}
		
		private const string location = "Managers/WildAnimalManager";
		
		private static WildAnimalManager instance;
		
		[SerializeField]
		private List<WildAnimalManager.WildAnimalData> listWildAnimalData = new List<WildAnimalManager.WildAnimalData>();
		
		[System.Serializable]
		public struct WildAnimalAnimationData
		{
			public List<SVGAsset> SVGList;
			/// <summary>
			/// A value above 1 makes the animal loop the clip that many times, and any other value
			/// plays it once.
			/// </summary>
			public int loopTimes;
			public SoundInfo sound;
		}
		
		[System.Serializable]
		public struct WildAnimalData
		{
			public WildAnimalTypes type;
			public List<WildAnimalManager.WildAnimalAnimationData> idleAnimations;
			public List<WildAnimalManager.WildAnimalAnimationData> activeAnimations;
			public bool customCollider;
			public Vector2 colliderOffset;
			public Vector2 colliderSize;
		}
	}
}
