/*
 * The rectangle, width by height around this object's position, inside which items are dragged.
 */
using UnityEngine;

public class DPPlane : MonoBehaviour
{
    public float width = 20f;
    public float height = 10f;

    public Vector3 ClosestPoint(Vector3 point)
    {
        Vector3 center = transform.position;
        point.x = Mathf.Clamp(point.x, center.x - width * 0.5f, center.x + width * 0.5f);
        point.y = Mathf.Clamp(point.y, center.y - height * 0.5f, center.y + height * 0.5f);
        return point;
    }
}
