/*
 * An editor-created asset describing one purchasable item with a type, an ID, a PlayerPrefs key
 * and, for bundles, the item types it includes.
 */
using System.Collections.Generic;

using UnityEngine;

namespace DRATEREX.Town.Core
{
	[CreateAssetMenu(fileName = "IAPItem", menuName = "Town/IAP/IAPItem")]
	public class IAPItem : ScriptableObject
	{
		public IAPItemType Type;
		public string ID;
		public string PlayerPrefsKey;
		public bool IsBunlde;

		[EasyEditor.Visibility("IsBunlde", true)]
		public IAPItemType[] IncludedItems;

		[HideInInspector] public bool ShowLinkedBundles;
		[EasyEditor.Visibility("showLinkedBundles", true)]
		[EasyEditor.ReadOnly]
		public List<IAPItemType> LinkedBundles;

		public static bool TryGetIAPItemTypeByName(string name, out IAPItemType type)
		{
			type = IAPItemType.None;
			try
			{
				IAPItemType getType = (IAPItemType)System.Enum.Parse(typeof(IAPItemType), name, true);
				// Enum.Parse accepts numeric strings even for undefined values, so IsDefined
				// filters those out; a parse failure is swallowed and gives false, as does a name
				// that resolves to None.
				if (System.Enum.IsDefined(typeof(IAPItemType), getType))
				{
					type = getType;
				}
			}
			catch { }
			return type != IAPItemType.None;
		}
	}
}
