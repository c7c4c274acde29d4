/*
 * Facial expression; Normal, which is zero, is the default.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalFaceType
	{
		Normal,
		Sleeping,
		Happy
	}
}
