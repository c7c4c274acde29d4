/*
 * The game's side of the in-app store. It listens to the IAP module, shows and hides the cart button
 * and the store for the game, and answers which IAPItemType the player owns. Products are the
 * IAPItem assets of the current game. A purchase the module reports is recorded under the item's
 * PlayerPrefs key, and for a bundle under the keys of the items it includes; an item also counts as
 * bought when the module owns it or a bundle that includes it. The manager lives in the first scene
 * (or is loaded from its prefab on first use) and survives scene loads; made after the module's
 * store was set up, it starts with the shop loaded.
 */
using System;
using System.Linq;

using UnityEngine;

using DRATEREX.Base.IAP;
using DRATEREX.IAP;
using IAPModule = DRATEREX.IAP.IAP;

namespace DRATEREX.Town.Core
{
	public class IAPManager : MonoBehaviour, IIAPListener
	{
		private const string prefabPath = "Managers/IAPManager";

		private static IAPManager instance;

		[SerializeField] private IAPItemGroup[] itemGroups = new IAPItemGroup[0];

		private bool isShopLoading = true;

		public event Action<bool> OnStoreToggled;
		public event Action<IAPItemType> OnItemPurchased;

		public static IAPManager Instance
		{
			get
			{
				if (instance == null)
				{
					Instantiate(Resources.Load<GameObject>(prefabPath));
				}
				return instance;
			}
		}

		/// <summary>
		/// True while the started IAP module has not finished setting up its store.
		/// </summary>
		public static bool IsShopLoading()
		{
			return DPIAPModuleProxy.IsModuleLoaded && Instance.isShopLoading;
		}

		public bool IsIAPWindowToggled { get; private set; }

		private void Awake()
		{
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}

			instance = this;
			DontDestroyOnLoad(gameObject);
			isShopLoading = !DPIAPModuleProxy.IsStoreSetUp;
			IAPModule.Listener = this;
		}

		public void ToggleStoreButton(bool show)
		{
			if (!DPIAPModuleProxy.IsModuleLoaded) return;

			if (show)
				IAPModule.ShowStarterUI();
			else
				IAPModule.HideStarterUI();
		}

		public void HideStore()
		{
			if (DPIAPModuleProxy.IsModuleLoaded) IAPModule.HideStoreUI();
		}

		public bool IsItemBought(IAPItemType type)
		{
			IAPItem item = GetItem(type);
			if (item == null) return false;

			return TownPlayerPrefsHelper.Instance.IsItemBought(item.PlayerPrefsKey) ||
			       (DPIAPModuleProxy.IsModuleLoaded && IAPModule.HasPurchasedItem(item.ID)) ||
			       GetItems().Any(bundle => bundle.IsBunlde && bundle.IncludedItems.Contains(type) && IsItemBought(bundle.Type));
		}

		private IAPItem[] GetItems()
		{
			return itemGroups.Where(group => group.GameType == TownGameName.GameName)
				.SelectMany(group => group.items).ToArray();
		}

		private IAPItem GetItem(IAPItemType type)
		{
			return GetItems().FirstOrDefault(item => item.Type == type);
		}

		private void RecordBought(IAPItem item)
		{
			TownPlayerPrefsHelper.Instance.SetItemBought(item.PlayerPrefsKey);
			if (item.IsBunlde)
			{
				foreach (IAPItemType includedType in item.IncludedItems)
				{
					IAPItem included = GetItem(includedType);
					if (included != null) RecordBought(included);
				}
			}

			if (OnItemPurchased != null) OnItemPurchased(item.Type);
		}

		#region IIAPListener

		public void DoSetupCompleted()
		{
			isShopLoading = false;
		}

		public void DoToggleStoreUI(bool isOpen)
		{
			IsIAPWindowToggled = isOpen;
			if (OnStoreToggled != null) OnStoreToggled(isOpen);
		}

		public void DoItemBought(string id)
		{
			IAPItem item = GetItems().FirstOrDefault(x => x.ID == id);
			if (item != null) RecordBought(item);
		}

		#endregion
	}
}
