/*
 * Holds one purchasable item in the oldest save format, serialized by Unity through its private
 * fields. The product type is kept as the ProductType enum name rather than its number. Bought
 * state is stored only for non-consumable and subscription items.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace DRATEREX.IAP.Base
{
    [Serializable]
    public class BaseItemData0
	{
		[SerializeField] private bool isBought = false;
		[SerializeField] private string itemName = string.Empty;
		[SerializeField] private string itemPrice = string.Empty;
		[SerializeField] private string typeOfProduct = ProductType.Consumable.ToString();
		[SerializeField] private string id = "com.examplestudio.productname.itemId";


		public BaseItemData0(string itemName, string itemPrice, string productType, string id)
		{
			this.itemName        = itemName;
			this.itemPrice       = itemPrice;
			this.typeOfProduct = productType;
			this.id              = id;
		}
		
		/// <summary>
		/// The int is cast to ProductType before naming it, so the value of
		/// ProductType.NonConsumable gives "NonConsumable", while an undefined number gives its
		/// digits as text.
		/// </summary>
		public BaseItemData0(string itemName, string itemPrice, int productTypeId, string id)
		{
			this.itemName        = itemName;
			this.itemPrice       = itemPrice;
			this.typeOfProduct   = ((ProductType)productTypeId).ToString();
			this.id              = id;
		}

		// Getter
		public string ItemName => itemName;

		public string ItemPrice => itemPrice;

		public string TypeOfProduct => typeOfProduct;

		public string ID => id;

		public bool IsBought => isBought;

		// Setter
		public void SetItemName(string newItemName) { itemName = newItemName; }

		public void SetItemPrice(string newItemPrice) { itemPrice = newItemPrice; }
		
		/// <summary>
		/// Only for Non-Consumable and Subscription Type 
		/// </summary>
		public void SetItemBought(bool isBought)
		{
			// Compares names, so typeOfProduct must hold the exact enum name; for any other type
			// the call is ignored and isBought keeps its current value.
			if (typeOfProduct == ProductType.NonConsumable.ToString() ||
				typeOfProduct == ProductType.Subscription.ToString())
			{
				this.isBought = isBought;
			}
		}
	}
}
