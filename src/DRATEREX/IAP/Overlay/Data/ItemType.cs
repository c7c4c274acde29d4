/*
 * Purchase kind of a store item: consumable, non-consumable or subscription.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	[System.Serializable]
	public enum ItemType
	{
		Consumable,
		NonConsumable,
		Subscription
	} 
}
