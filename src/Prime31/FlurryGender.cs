/*
 * Gender values for analytics reporting, with Unknown for unspecified users.
 */
using UnityEngine;



namespace Prime31
{
	public enum FlurryGender
	{
		Male,
		Female,
		Unknown
	}
}
