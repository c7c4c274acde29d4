/*
 * Chooses the OBB handling: none, TextAsset-based, or Unity.
 */
namespace DRATEREX.Deploy.Runtime
{
	public enum OBBMode
	{
		None,
		TextAsset,
		Unity
	}
}
