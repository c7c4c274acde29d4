/*
 * Cross-promotion display steps; None is -1, so the default is Show.
 */
namespace DRATEREX.Town.Core
{
	public enum CrosspromotionAction
	{
		Show,
		Hide,
		AnimateIn,
		AnimatedOut,
		None = -1
	}
}
