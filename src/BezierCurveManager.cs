/*
 * Static position helpers: cubic Bezier evaluation, a straight path expressed as a Bezier, random
 * points in the z = 0 plane, and a distance wrapper. Every method is static and keeps no state.
 */
using UnityEngine;

public class BezierCurveManager : MonoBehaviour {
    /// <summary>
    /// Places the control points at the quarter and three-quarter marks of A to D, so the path is
    /// straight but eases in and out. For A=(0,0,0) and D=(4,0,0), b=(1,0,0) and c=(3,0,0); t=0.5
    /// returns (2,0,0) and t=0.25 returns about (0.91,0,0).
    /// </summary>
    public static Vector3 HandleStraightLineMove(Vector3 A, Vector3 D, float t) {
        Vector3 a = (A + D) / 2;
        Vector3 b = (A + a) / 2;
        Vector3 c = (a + D) / 2;

        return HandleBezierCurveMovement(A, b, c, D, t);
    }

    /// <summary>
    /// De Casteljau evaluation: three rounds of interpolation reduce four points to one. Lerp
    /// clamps t to 0..1, so a t outside that range returns A or D.
    /// </summary>
    public static Vector3 HandleBezierCurveMovement(Vector3 A, Vector3 B, Vector3 C, Vector3 D, float t) {
        Vector3 a = Vector3.Lerp(A, B, t);
        Vector3 b = Vector3.Lerp(B, C, t);
        Vector3 c = Vector3.Lerp(C, D, t);
        Vector3 d = Vector3.Lerp(a, b, t);
        Vector3 e = Vector3.Lerp(b, c, t);
        return Vector3.Lerp(d, e, t);
    }

    public static Vector3 GetRandomVector3WithinRange(float xRange, float yRange) {
        return new Vector3(Random.Range(-xRange, xRange), Random.Range(-yRange, yRange), 0);
    }

    public static Vector3 GetRandomVector3WithinRadius(Vector3 origin, float radius) {
        Vector2 rand = Random.insideUnitCircle * radius;
        return origin + new Vector3(rand.x, rand.y, 0);
    }

    public static Vector3 GetRandomVector3WithinRadiusAndRange(Vector3 origin, float radius, float xRange, float yRange) {
        Vector2 rand = Random.insideUnitCircle * radius;
        Vector3 xy = origin + new Vector3(rand.x, rand.y, 0);

        // Clamps the random point into the box ±xRange by ±yRange. A clamped axis is rebuilt with
        // the two-argument constructor, which sets z to 0.
        if (xy.x > xRange) {
            xy = new Vector3(xRange, xy.y);
        } else if (xy.x < -xRange) {
            xy = new Vector3(-xRange, xy.y);
        }

        if (xy.y > yRange) {
            xy = new Vector3(xy.x, yRange);
        } else if (xy.y < -yRange) {
            xy = new Vector3(xy.x, -yRange);
        }

        return xy;
    }

    public static float GetAbsoluteDistanceBetweenPoints(Vector3 origin, Vector3 destination) {
        return Mathf.Abs(Vector3.Distance(origin, destination));
    }
}
