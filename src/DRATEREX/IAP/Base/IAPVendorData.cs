/*
 * Holds one purchasable item in the current save format (version 3): the fields of BaseItemData0
 * behind an underscore, plus the store receipt of a bought item. The product type is kept as the
 * ProductType enum name. Bought state is stored only for non-consumable and subscription items.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace DRATEREX.IAP.Base
{
    [Serializable]
    public class IAPVendorData
    {
        [SerializeField] private string _itemName = string.Empty;
        [SerializeField] private string _itemPrice = string.Empty;
        [SerializeField] private string _typeOfProduct = ProductType.Consumable.ToString();
        [SerializeField] private string _id = string.Empty;
        [SerializeField] private bool _isBought = false;
        [SerializeField] private string _receipt = string.Empty;

        public IAPVendorData(string itemName, string itemPrice, ProductType productType, string id)
        {
            _itemName = itemName;
            _itemPrice = itemPrice;
            _typeOfProduct = productType.ToString();
            _id = id;
        }

        public IAPVendorData(string itemName, string itemPrice, int productTypeId, string id)
            : this(itemName, itemPrice, (ProductType)productTypeId, id)
        {
        }

        public string ItemName => _itemName;

        public string ItemPrice => _itemPrice;

        public string ID => _id;

        public bool IsBought => _isBought;

        public string Receipt => _receipt;

        public ProductType GetProductType()
        {
            return (ProductType)Enum.Parse(typeof(ProductType), _typeOfProduct);
        }

        /// <summary>
        /// Only for Non-Consumable and Subscription Type
        /// </summary>
        public void SetItemBought(bool isBought)
        {
            if (_typeOfProduct == ProductType.NonConsumable.ToString() ||
                _typeOfProduct == ProductType.Subscription.ToString())
            {
                _isBought = isBought;
            }
        }

        public void SetReceipt(string receipt)
        {
            _receipt = receipt;
        }
    }
}
