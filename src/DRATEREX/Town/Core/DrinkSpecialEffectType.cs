/*
 * Drink effects; None is -1, so the default is Bubble.
 */
namespace DRATEREX.Town.Core
{
	public enum DrinkSpecialEffectType
	{
		Bubble,
		Fireworks,
		Heart,
		Snow,
		None = -1
	}
}
