using UnityEngine;
using DRATEREX.Town.Street;
using ZenvoRix;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	public class HolidayButterflyArea : ActionAreaAttach
	{
	}
}
