/*
 * Side used when repositioning an action area link.
 */
namespace DRATEREX.Town.Core
{	
	public enum ActionAreaLinkRepositionAlignment
	{
		Bottom,
		Top,
		Left,
		Right
	}
}
