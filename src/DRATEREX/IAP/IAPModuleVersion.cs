/*
 * Version string of the IAP module.
 */
using UnityEngine;

namespace DRATEREX.IAP
{	
	public static class IAPModuleVersion
	{
		public const string IAPVersion = "4.0.9_13";
	}
}
