/*
 * Projects 3D points onto a plane through the origin and maps them to 2D coordinates scaled into 0
 * to 1; Start runs this on three sample points and logs the result. getProjections removes each
 * point's component along the normal, and normalizeFlat builds two axes in the plane from cross
 * products, reads each point on them and rescales by the minimum and maximum. getPlane derives
 * plane coefficients from the centered sums of three fixed points.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class Functions1 : MonoBehaviour
{
  public class Plane
  {
    public float a;
    public float b;
    public float c;

    public Plane(float _a, float _b, float _c)
    {
      a = _a;
      b = _b;
      c = _c;
    }
  }

  void Start()
  {
    Vector3 normal = new Vector3(1, 0, 0);
    // With normal (1,0,0) the points project to (0,8,4), (0,4,2) and (0,1,0) and normalize to
    // (1,0), (3/7,0.5) and (0,1).
    Vector3[] projections = getProjections(normal.x, normal.y, normal.z, new Vector3[] { new Vector3(5, 8, 4), new Vector3(1, 4, 2), new Vector3(9, 1, 0) });
    Vector2[] normalized = normalizeFlat(normal, projections);
    foreach (var v in normalized)
    {
      Debug.Log(v.x + " " + v.y);
    }
  }
  Plane getPlane()
  {
    Vector3[] points = new Vector3[] { new Vector3(0.5f, 3, 4), new Vector3(1, -2, 1), new Vector3(-2, 3, 2) };
    float a = 0;
    float b = 0;
    float c = 0;

    int n = points.Length;
    // Sxx = sumX2 - n*meanX² is the centered sum of squares.
    float meanX = points.Average(point => point.x);
    float meanY = points.Average(point => point.y);
    float meanZ = points.Average(point => point.z);
    float sumX2 = points.Sum(point => point.x * point.x);
    float sumXY = points.Sum(point => point.x * point.y);
    float sumXZ = points.Sum(point => point.x * point.z);
    float sumY2 = points.Sum(point => point.y * point.y);
    float sumYZ = points.Sum(point => point.y * point.z);
    float sumZ2 = points.Sum(point => point.z * point.z);

    float Sxx = sumX2 - n * meanX * meanX;
    float Sxy = sumXY - n * meanX * meanY;
    float Sxz = sumXZ - n * meanX * meanZ;
    float Syy = sumY2 - n * meanY * meanY;
    float Syz = sumYZ - n * meanY * meanZ;
    float Szz = sumZ2 - n * meanZ * meanZ;

    // first method:
    float D = Syy * Sxx - Sxy * Sxy;
    float E = Syz * Sxx - Sxy * Sxz;
    float F = Szz * Sxx - Sxz * Sxz;

    // The branches cover every case: nonzero F sets b = 1 and solves c = -E/F, zero F with nonzero
    // D gives b = 0 and c = 1, and both zero fall back to b = c = 1.
    if (D == 0 && F == 0)
    {
      b = 1;
      c = 1;
    }
    else if (F != 0)
    {
      b = 1;
      c = -E / F;
    }
    else if (D != 0)
    {
      b = 0;
      c = 1;
    }

    // a follows from the chosen b and c, so Sxx must be nonzero.
    a = -(b * Sxy + c * Sxz) / Sxx;

    return new Plane(a, b, c);
  }

  Vector3[] getProjections(float a, float b, float c, Vector3[] vectors)
  {
    List<Vector3> projections = new List<Vector3>();
    foreach (var pos in vectors)
    {
      float u = pos.x;
      float v = pos.y;
      float w = pos.z;
      // t scales the normal so the point lands on a·x + b·y + c·z = 0, dividing by its squared
      // length so the normal need not be unit; e.g. (5,8,4) with normal (1,0,0) gives t = -5 and
      // (0,8,4).
      float t = -1 * (a * (u) + b * (v) + c * (w)) / (a * a + b * b + c * c);
      float x = a * t + u;
      float y = b * t + v;
      float z = c * t + w;
      projections.Add(new Vector3(x, y, z));
    }
    return projections.ToArray();
  }

  Vector2[] normalizeFlat(Vector3 normal, Vector3[] vectors)
  {
    Vector3 n1 = normal;
    Vector3 n2 = new Vector3(1, 0, 0);
    // A normal parallel to the helper axis switches it, as a parallel helper would make the cross
    // products zero.
    if (Vector3.Cross(n1, n2) == Vector3.zero)
      n2 = new Vector3(0, -1, 0);
    // e1 is perpendicular to the normal and e2 to both, giving two axes in the plane; for normal
    // (1,0,0) they are (0,0,-1) and (0,1,0).
    var e1 = Vector3.Cross(normal, n2);
    var e2 = Vector3.Cross(normal, e1);
    n1 = Vector3.Normalize(n1);
    e1 = Vector3.Normalize(e1);
    e2 = Vector3.Normalize(e2);
    List<Vector2> flatSpotList = new List<Vector2>();
    float minX = float.MaxValue;
    float maxX = float.MinValue;
    float minY = float.MaxValue;
    float maxY = float.MinValue;
    foreach (var spot in vectors)
    {
      // x is read on e2 and y on e1, so for normal (1,0,0) x is the world y and y is minus the
      // world z.
      float x = Vector3.Dot(spot, e2);
      float y = Vector3.Dot(spot, e1);
      if (x < minX)
      {
        minX = x;
      }
      if (x > maxX)
      {
        maxX = x;
      }
      if (y < minY)
      {
        minY = y;
      }
      if (y > maxY)
      {
        maxY = y;
      }
      flatSpotList.Add(new Vector2(x, y));
    }
    Debug.Log(minX + " " + maxX + " " + minY + " " + maxY);
    List<Vector2> normalized = new List<Vector2>();
    foreach (var spot in flatSpotList)
    {
      // Each coordinate is rescaled so its smallest value becomes 0 and its largest 1.
      normalized.Add(new Vector2((spot.x - minX) / (maxX - minX), (spot.y - minY) / (maxY - minY)));
    }
    return normalized.ToArray();
  }
}
