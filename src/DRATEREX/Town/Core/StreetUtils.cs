/*
 * Static helpers for scene objects. They spawn a particle prefab under a parent, pick random
 * points on lines and edge colliders, build a three-point arc path, copy and shuffle arrays, and
 * find the nearest point on collider outlines. The nearest-point search passes from the collider
 * methods to ClosestPointToPolygon, which tests each segment with ClosestPointOnSegment, and all
 * of it works in world space.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class StreetUtils {

        public static ParticleSystem InstantiateParticle(ParticleSystem particlePrefab, Transform parent) {

            // The clone is created without a parent. It is then placed under the parent with local
            // position and rotation zeroed, so it sits at the parent's origin and takes the
            // parent's orientation.
            GameObject obj = Object.Instantiate(particlePrefab.gameObject);
            ParticleSystem particle = obj.GetComponent<ParticleSystem>();
            particle.transform.parent = parent;
            particle.transform.localPosition = Vector3.zero;
            particle.transform.localEulerAngles = Vector3.zero;

            return particle;
        }

        public static Vector2 GetRandomPointFromLine(Vector2 start, Vector2 end) {
            // t is uniform in [0,1], so the result is any point from start (t=0) to end (t=1) by
            // linear interpolation.
            float t = UnityEngine.Random.Range(0f, 1f);
            float x = start.x + (end.x - start.x) * t;
            float y = start.y + (end.y - start.y) * t;
            return new Vector2(x, y);
        }

        public static Vector2 GetRandomPointFromEdgeCollider2d(EdgeCollider2D edgeCollider2D) {
            Vector2[] points = edgeCollider2D.points;
            // The int overload excludes its upper bound, so for two or more points n runs from 0
            // to Length-2 and points[n+1] is a valid segment end. The picked point is then
            // converted from the collider's local space to world space.
            int n = UnityEngine.Random.Range(0, points.Length - 1);
            Vector2 p = GetRandomPointFromLine(points[n] , points[n + 1]);
            return edgeCollider2D.transform.TransformPoint(p);
        }

        public static Vector3[] Get3PointPathFrom2Point(Vector3 start, Vector3 end, float middleHeight) {
            // Example: start (0,0), end (4,2) and middleHeight 1 give a middle of (2, 2, 0). That
            // is the midpoint raised by middleHeight, with z fixed at 0.
            float middleY = middleHeight + start.y + (end.y - start.y) / 2;
            float middleX = start.x + (end.x - start.x) / 2;
            Vector3 middlePos = new Vector3(middleX, middleY, 0);
            return new Vector3[] {start, middlePos, end};
        }

        public static T[] SubArray<T>(T[] data, int index, int length) {
            T[] result = new T[length];
            // Array.Copy throws if index plus length runs past the end of data. A length of 0
            // returns an empty array.
            System.Array.Copy(data, index, result, 0, length);
            return result;
        }

        public static void RandomArray<T>(T[] ar) {

            for (int i = 0; i < ar.Length; i++) {
                T t = ar[i];
                // Each slot i swaps with a random slot from i to the end, and it may swap with
                // itself. This shuffles the array in place.
                int n = UnityEngine.Random.Range(i, ar.Length);
                ar[i] = ar[n];
                ar[n] = t;
            }
        }

        public static Vector2 FindClosestToPolygonCollider2d(PolygonCollider2D poly, Vector2 point) {
            int c = poly.pathCount;
            Vector2 closest = Vector2.zero;
            float minDist = float.MaxValue;

            // Each path is converted to world space and searched on its own, and the nearest
            // result across all paths wins. With zero paths the result stays Vector2.zero.
            for (int idx = 0; idx < c; idx++) {
                var rawPath = poly.GetPath(idx);
                var path = new Vector2[rawPath.Length];

                for (int i = 0; i < path.Length; i++) {
                    path[i] = poly.transform.TransformPoint(rawPath[i]);
                }

                if (idx == 0) {

                    closest = ClosestPointToPolygon(path, point);
                    // minDist is set only when later paths need comparing, so with a single path
                    // the first result is returned directly.
                    if (c > 1) {
                        minDist = Vector2.Distance(closest, point);
                    }

                } else {

                    Vector2 tempClosest = ClosestPointToPolygon(path, point);
                    var dist = Vector2.Distance(tempClosest, point);

                    if (dist < minDist) {
                        closest = tempClosest;
                        minDist = dist;
                    }
                }
            }
            return closest;
        }


        public static Vector2 FindClosestToEdgeCollider2d(EdgeCollider2D edge, Vector2 point) {
            var path = new Vector2[edge.points.Length];

            for (int i = 0; i < path.Length; i++) {
                path[i] = edge.transform.TransformPoint(edge.points[i]);
            }
            // The edge points are in world space and are searched as an open line, so no segment
            // joins the last point back to the first.
            return ClosestPointToPolygon(path, point, true);
        }

        public static Vector2 ClosestPointToPolygon(Vector2[] polygonPoints, Vector2 point, bool isEdge = false) {
            Vector2 closest = Vector2.zero;
            float distanceSq = Mathf.Infinity;
            // Each point i forms a segment with the next point, and for a closed polygon the last
            // point wraps to the first. Empty input returns Vector2.zero.
            for (int i = 0; i < polygonPoints.Length; i++) {

                Vector2 a = polygonPoints[i];

                Vector2 b;
                if (i == (polygonPoints.Length - 1)) {
                    if (isEdge) {
                        // An open line has one segment fewer, so a single-point edge tests nothing
                        // and returns Vector2.zero.
                        break;
                    }
                    b = polygonPoints[0];
                } else {
                    b = polygonPoints[i + 1];
                }

                Vector2 tempClosest = ClosestPointOnSegment(point, a, b);

                float sqrDist = (tempClosest - point).sqrMagnitude;
                if (sqrDist < distanceSq) {
                    distanceSq = sqrDist;
                    closest = tempClosest;
                }
            }

            return closest;
        }

        public static Vector2 ClosestPointOnSegment(Vector2 point, Vector2 point1, Vector2 point2) {
            // cross is the dot product of the segment direction with the vector from point1 to
            // point. A value of zero or less means the projection falls before point1, so point1
            // is nearest. A zero-length segment also ends here.
            float cross = (point2.x - point1.x) * (point.x - point1.x) + (point2.y - point1.y) * (point.y - point1.y);
            if (cross <= 0) {
                return point1;
            }
			
            float d2 = (point2.x - point1.x) * (point2.x - point1.x) + (point2.y - point1.y) * (point2.y - point1.y);
            // A cross at or above the squared segment length means the projection lies past
            // point2.
            if (cross >= d2) {
                return point2;
            }
			
            // Example: point (1,1) and segment (0,0)-(2,0) give cross 2, d2 4 and r 0.5, which
            // yields (1,0).
            float r = cross / d2;
            float px = point1.x + (point2.x - point1.x) * r;
            float py = point1.y + (point2.y - point1.y) * r;
            return new Vector2(px, py);
        }
    }

}
