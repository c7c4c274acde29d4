/*
 * A/B test variants; None, which has value zero, means no variant.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	[System.Serializable]
	public enum ABTesting
	{
		None,
		A,
		B, 
		C,
		D,
		E,
		F, 
		G
	}
}
