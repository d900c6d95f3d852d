/*
 * Reduces a tracked 3D stroke to a 2D shape in a unit square for pattern matching, and
 * instantiates prefabs. A plane is fitted to the points, the points are projected onto it and
 * expressed in two axes lying in that plane, then each axis is rescaled to the range 0 to 1;
 * Pattern does the comparison. GetPatternsFromInput repeats the result at 24 rotations.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class UtilFunctions {

    /// <summary>
    /// Each of these three builds one unrotated pattern and differs only in which Pattern query it
    /// returns.
    /// </summary>
    public static NamedPattern GetClosestDoublePattern(Vector3[] trackedData) {
        Pattern pattern = GetPatternFromInput(trackedData);
        return pattern.ClosestDoublePattern();
    }
    
    public static List<ClosestPattern> GetClosestPatterns(Vector3[] trackedData) {
        Pattern pattern = GetPatternFromInput(trackedData);
        return pattern.PatternDistances();
    }

    public static NamedPattern GetClosestPattern(Vector3[] trackedData) {
        Pattern pattern = GetPatternFromInput(trackedData);
        return pattern.ClosestPattern();
    }

    public static List<Pattern> GetPatternsFromInput(Vector3[] data) {
        Plane plane = GetPlane(data);
        Vector3[] projections = GetProjections(plane, data);
        Vector2[] flat = Flatten(plane, projections);
        List<Pattern> patterns = new List<Pattern>();
        Vector2 pivot = flat[0];
        // Steps of 15 degrees from 0 to 345 give 24 patterns, each rescaled on its own after
        // rotation.
        for (int r = 0; r < 360; r += 15) {
            Debug.Log(Rotate(pivot, r));
            // ToArray below runs this lazy Select within the same iteration, so each copy uses
            // that iteration's angle.
            IEnumerable<Vector2> rotated = flat.Select(d => Rotate(d, r));
            patterns.Add(new Pattern(Normalize(rotated.ToArray())));
        }
        return patterns;
    }

    public static Pattern GetPatternFromInput(Vector3[] data) {
        Plane plane = GetPlane(data);
        Vector3[] projections = GetProjections(plane, data);
        Vector2[] flat = Flatten(plane, projections);

        return new Pattern(Normalize(flat));

    }

    /// <summary>
    /// The angle is in degrees about the z axis, counterclockwise when positive: rotating (1, 0) by
    /// 90 gives (0, 1).
    /// </summary>
    public static Vector2 Rotate(Vector2 original, float angle) {
        return Quaternion.AngleAxis(angle, Vector3.forward) * original;
    }

    /// <summary>
    /// Builds centered sums of squares and products; for x values 1, 2, 3 the mean is 2 and SXX is
    /// 14 - 3 * 2 * 2 = 2.
    /// </summary>
    static Plane GetPlane(Vector3[] points) {
        float a = 0f;
        float b = 0f;
        float c = 0f;
        int point_count = points.Length;

        float mean_x = points.Average(point => point.x);
        float mean_y = points.Average(point => point.y);
        float mean_z = points.Average(point => point.z);

        float sum_x_squared = points.Sum(point => point.x * point.x);
        float sum_xy = points.Sum(point => point.x * point.y);
        float sum_xz = points.Sum(point => point.x * point.z);
        float sum_y_squared = points.Sum(point => point.y * point.y);
        float sum_yz = points.Sum(point => point.y * point.z);
        float sum_z_squared = points.Sum(point => point.z * point.z);

        float SXX = sum_x_squared - point_count * mean_x * mean_x;
        float SXY = sum_xy - point_count * mean_x * mean_y;
        float SXZ = sum_xz - point_count * mean_x * mean_z;
        float SYY = sum_y_squared - point_count * mean_y * mean_y;
        float SYZ = sum_yz - point_count * mean_y * mean_z;
        float SZZ = sum_z_squared - point_count * mean_z * mean_z;

        float det_x = SYY * SXX - SXY * SXY;
        float det_y = SYZ * SXX - SXY * SXZ;
        float det_z = SZZ * SXX - SXZ * SXZ;

        // Exactly one branch always runs, since reaching the last means det_z is zero and det_x is
        // not; each fixes b and c, and a is then solved from them.
        if (det_x == 0 && det_z == 0) {
            b = 1f;
            c = 1f;
        } else if (det_z != 0) {
            b = 1f;
            c = -det_y / det_z;
        } else if (det_x != 0) {
            b = 0f;
            c = 1f;
        }

        a = -(b * SXY + c * SXZ) / SXX;
        return new Plane(a, b, c);
    }

    /// <summary>
    /// Moves each point along the normal onto the plane ax + by + cz = 0, which passes through the
    /// origin.
    /// </summary>
    static Vector3[] GetProjections(Plane plane, Vector3[] vectors) {
        List<Vector3> projections = new List<Vector3>();
        float a = plane.a;
        float b = plane.b;
        float c = plane.c;
        foreach (Vector3 vec in vectors) {
            float x = vec.x;
            float y = vec.y;
            float z = vec.z;

            float D = -1 * (a * x + b * y + c * z) / ((a * a + b * b) + c * c);
            float xnew = a * D + x;
            float ynew = b * D + y;
            float znew = c * D + z;

            projections.Add(new Vector3(xnew, ynew, znew));
        }

        return projections.ToArray();
    }

    static Vector2[] Flatten(Plane plane, Vector3[] vectors) {
        Vector3 normal = plane.Normal();
        Vector3 i = normal;
        Vector3 j = new Vector3(1, 0, 0);
        // The fallback axis is chosen only when the normal exactly equals (1, 0, 0).
        if (j == i) {
            j = new Vector3(0, -1, 0);
        }
        // k and j are both cross products with the normal, so they lie in the plane and the 2D
        // coordinates ignore any offset along the normal.
        Vector3 k = Vector3.Cross(normal, j);
        j = Vector3.Cross(normal, k);
        i = Vector3.Normalize(i);
        k = Vector3.Normalize(k);
        j = Vector3.Normalize(j);

        List<Vector2> results = new List<Vector2>();
        foreach (Vector3 vec in vectors) {
            float x = Vector3.Dot(vec, j);
            float y = Vector3.Dot(vec, k);
            results.Add(new Vector2(x, y));
        }

        return results.ToArray();
    }

    /// <summary>
    /// Rescales each axis by its own minimum and range, writing into the given array and returning
    /// it: x values from 2 to 6 put 3 at 0.25.
    /// </summary>
    static Vector2[] Normalize(Vector2[] flatVecs) {
        float mX = float.MaxValue;
        float MX = float.MinValue;
        float mY = float.MaxValue;
        float MY = float.MinValue;

        foreach (Vector2 vec in flatVecs) {
            float x = vec.x;
            float y = vec.y;
            if (x < mX) {
                mX = x;
            }
            if (x > MX) {
                MX = x;
            }
            if (y < mY) {
                mY = y;
            }
            if (y > MY) {
                MY = y;
            }
        }

        int index = 0;
        foreach (Vector2 vec in flatVecs) {
            flatVecs[index].x = (vec.x - mX) / (MX - mX);
            flatVecs[index].y = (vec.y - mY) / (MY - mY);
            index++;
        }

        return flatVecs;
    }

    /// <summary>
    /// Needs ResourceLoader.Init to have loaded the drawing prefab, and returns the DrawingElement
    /// component of the new instance.
    /// </summary>
    public static DrawingElement DrawAtPosition(Vector3 position) {
        GameObject drawingElement = GameObject.Instantiate(ResourceLoader.drawingElement, position, Quaternion.identity);
        return drawingElement.GetComponent<DrawingElement>();
    }

    public static GameObject DrawAtPosition(Vector3 position, GameObject gameObject) {
        return GameObject.Instantiate(gameObject, position, Quaternion.identity);
    }

    /// <summary>
    /// Holds only the normal coefficients (a, b, c), with no constant term.
    /// </summary>
    public class Plane {
        public float a;
        public float b;
        public float c;

        public Plane(float _a, float _b, float _c) {
            a = _a;
            b = _b;
            c = _c;
        }

        public Vector3 Normal() {
            return new Vector3(a, b, c);
        }
    }
}
