/*
 * How an action area link is repositioned; None, which is zero, is the default.
 */
namespace DRATEREX.Town.Core
{	
	public enum ActionAreaLinkRepositionMode
	{
		None,
		ToEdge,
		ToInside,
		ToInsideRandom
	}
}
