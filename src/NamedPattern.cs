using UnityEngine;
using System.Collections;

/// <summary>
/// A named pattern is a user-entered figure that can be accessed by name when running "if player does ___" or "set window scene to player is doing ___" commands in the non-code part of the VR sandbox.
/// </summary>
public class NamedPattern
{
    public string name;
    public Vector2[] data;

    /// <summary>
    /// Patterns live in a unit square, sampled at 1/width steps, so the grids below are (width+1)
    /// by (height+1) cells.
    /// </summary>
    private int width = 100;
    private int height = 100;

    /// <summary>
    /// Indexed [x, y], with cells 0..100 covering 0.00..1.00 in steps of 0.01.
    /// </summary>
    public float[,] distanceMatrix = new float[101, 101];
    /// <summary>
    /// Flat 101 by 101 grid indexed y * 101 + x, so 10201 bits in total.
    /// </summary>
    public BitArray matrix = new BitArray(10201);

    public NamedPattern(string _name, Vector2[] _data)
    {
        Debug.Log("precalculating");
        name = _name;
        data = _data;
        // Precalculation runs in the constructor, so every pattern pays for 101 * 101
        // nearest-point searches when it is created.
        CalculateDistanceMatrix();
    }

    /// <summary>
    /// Precalculates the distance matrix
    /// This costs about 1ms to do when the 
    /// NamedPatterns class is initialized, allowing the 
    /// user to compare other patterns to this one in 
    /// constant time
    /// </summary>
    public void CalculateDistanceMatrix()
    {
        for (int i = 0; i < width+1; i++)
        {
            for (int j = 0; j < height+1; j++)
            {
				distanceMatrix[i,j] = DistanceFromVector(new Vector2((float)i/width, (float)j/height));
            }
        }
    }

    /// <summary>
    /// Marks each point of the pattern in the bit array matrix.
    /// </summary>
	public void CalculateBitArrayMatrix()
    {
        foreach (var point in data)
        {
            // Coordinates must lie in 0..1. For example, (0.48, 0.96) sets bit 96 * 101 + 48 =
            // 9744. Values outside that range index past the array and throw.
            int x = Mathf.RoundToInt(width * point.x);
            int y = Mathf.RoundToInt(height * point.y);
            matrix [y * (width + 1) + x] = true;
        }
    }

    /// <summary>
    /// Used when precalculating the distance matrix. 
    /// Finds the closest component of the pattern to the point
    /// described.
    /// </summary>
    /// <returns>The distance from vector.</returns>
    /// <param name="point">Point.</param>
	public float DistanceFromVector (Vector2 point)
	{
		// With no data points this stays float.MaxValue.
		float minDistance = float.MaxValue;
        foreach (var dataPoint in data)
        {
			float distance = Vector2.Distance(point, dataPoint);
            if (distance < minDistance) {
                minDistance = distance;
            }
        }
        return minDistance;
    }

    /// <summary>
    /// Uses the precalculated distance matrix 
    /// to find the closests point of the pattern to the point
    /// described, translated to the pattern size.
    /// </summary>
    /// <returns>The distance.</returns>
    /// <param name="point">Point.</param>
    public float SavedDistance(Vector2 point)
    {
        // Coordinates must lie in 0..1, or the index falls outside 0..100 and this throws. For
        // example, (0.505, 0.25) reads cell [50, 25].
        return distanceMatrix[Mathf.FloorToInt(point.x * width), Mathf.FloorToInt(point.y * height)];
    }

}
