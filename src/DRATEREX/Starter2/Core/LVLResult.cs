/*
 * Licence-check outcomes with fixed integer values, so an int code cast to this enum maps to the
 * matching member.
 */
using UnityEngine;

namespace DRATEREX.Starter2.Core
{
	public enum LVLResult
	{
		LICENSED = 0,
		NOT_LICENSED = 1,
		LICENSED_OLD_KEY = 2,
		ERROR_NOT_MARKET_MANAGED = 3,
		ERROR_SERVER_FAILURE = 4,
		ERROR_CONTACTING_SERVER = 0x101,
		ERROR_INVALID_PACKAGE_NAME = 0x102,
		ERROR_NON_MATCHING_UID = 0x103,
		NO_RESULT = 0x3E7,
		ERROR_JAVA = 1000
	}
}
