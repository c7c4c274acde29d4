/*
 * Saved wrap state of an item: whether it is wrapped, its wrap style and an index.
 */
namespace DRATEREX.Town.Core
{
	public struct EffectSaveData
	{
		public bool IsWrapped;
		public WrapEffectType WrapType;
		public int WrapSVGIndex;
	}
}
