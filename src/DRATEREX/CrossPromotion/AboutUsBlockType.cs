/*
 * Kinds of content block on the about-us page; None is the zero default.
 */
namespace DRATEREX.CrossPromotion
{
	public enum  AboutUsBlockType
	{
		None,
		ConnectWithPandaBlock,
		NewsletterBlock,
		RateUsBlock,
		LearnMoreAboutBlock,
	}
}
