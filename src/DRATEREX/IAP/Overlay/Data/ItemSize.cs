/*
 * Two item display sizes, matching the large and small store UI pools.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	[System.Serializable]
	public enum ItemSize
	{
		Small,
		Large
	} 
}
