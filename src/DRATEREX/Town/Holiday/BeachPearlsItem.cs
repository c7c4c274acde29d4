/*
 * Gives a draggable item with no behaviour beyond its ItemDraggable base.
 */
using UnityEngine;
using DRATEREX.Town.Street;
using ZenvoRix;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Holiday
{
	public class BeachPearlsItem : ItemDraggable
	{
	}
}
