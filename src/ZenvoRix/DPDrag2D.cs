/*
 * Drag in the xy plane: the object follows the touch at its own depth, kept inside the drag plane
 * when one is set.
 */
using UnityEngine;

namespace ZenvoRix
{
	public class DPDrag2D : DPDrag
	{
		protected override void MoveTo(Vector3 position)
		{
			transform.position = dragPlane != null ? dragPlane.ClosestPoint(position) : position;
		}
	}
}
