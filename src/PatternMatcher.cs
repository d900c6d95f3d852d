using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A pattern - whether user-entered or recognized from gestures - is a series of vector2 points intended to describe quasi-2d gestures.
/// </summary>
public class Pattern
{
    public Vector2[] data;
    private string name;

    public BitArray matrix;

    public Pattern(Vector2[] _data)
    {
        data = _data;
    }

    /// <summary>
    /// Finds the line distance between a given named pattern (member of the NamedPatterns class)
    /// and the current pattern, this allows us to match user drawn patterns to a degree of error.
    /// </summary>
    /// <returns>The distance.</returns>
    /// <param name="namedPattern">Named pattern.</param>
    public float Distance(NamedPattern namedPattern)
    {
        // Mean of each point's distance to the nearest point of the named pattern, so lower means
        // closer. An empty gesture gives 0 / 0 = NaN, which no later comparison accepts.
        return data.Sum(
            point => {
                return namedPattern.SavedDistance(point);
            }
        ) / data.Length;
    }

    /// <summary>
    /// Generates a pattern mask which allows us to account for user
    /// error in comparing two matrices representing gestures
    /// or user input.
    /// </summary>
    /// <returns>The matrix.</returns>
    public BitArray PatternMatrix()
    {
        var newMatrix = new BitArray(10201);
        foreach (var point in data)
        {
            // Coordinates must lie in 0..1, or the index leaves the 10201-bit range.
            int x = Mathf.RoundToInt(100 * point.x);
            int y = Mathf.RoundToInt(100 * point.y);
            newMatrix [y * 101 + x] = true;

            // Also sets an 11 by 11 block around the point, five cells (0.05) each way, to allow
            // for an unsteady hand. The bounds check drops cells outside the grid.
            for (var i = -5; i < 6; i += 1)
            {
                for (var j = -5; j < 6; j += 1)
                {
                    if (x + i < 101 && x + i >= 0 && y + j < 101 && y + j >= 0)
                    {
                        newMatrix [x + i + 101 * (y + j)] = true;
                    }
                }
            }
        }
        return newMatrix;
    }

    /// <summary>
    /// Finds the named pattern whose line distance from 
    /// the current pattern is closest, so that we can account
    /// for user error.
    /// </summary>
    /// <returns>The pattern.</returns>
    public NamedPattern ClosestPattern()
    {
        float minDistance = float.MaxValue;
        NamedPattern closestPattern = null;
        foreach (var namedPattern in NamedPatterns.patterns)
        {
            float distance = this.Distance(namedPattern);
            Debug.Log(namedPattern.name + " " + distance);
            // A pattern has to beat its baseline and also every earlier candidate. When two
            // distances tie, the first one in the array is kept.
            if (distance < minDistance && distance < NamedPatterns.patternBaselines[namedPattern.name])
            {
                minDistance = distance;
                closestPattern = namedPattern;
            }
        }
        return closestPattern;
    }

    /// <summary>
    /// Same rule as ClosestPattern, but it searches the two-stroke patterns.
    /// </summary>
    public NamedPattern ClosestDoublePattern()
    {
        float minDistance = float.MaxValue;
        NamedPattern closestPattern = null;

        foreach (var namedPattern in NamedPatterns.doublePatterns)
        {
            float distance = this.Distance(namedPattern);
            Debug.Log(distance);
            if (distance < minDistance && distance < NamedPatterns.patternBaselines[namedPattern.name])
            {
                minDistance = distance;
                closestPattern = namedPattern;
            }
        }
        return closestPattern;
    }

    /// <summary>
    /// Computes how closely the current pattern resembles a 
    /// named pattern, and creates a list of the named
    /// patterns most suitable to stand in for the requested pattern.
    /// </summary>
    /// <returns>The distances.</returns>
    public List<ClosestPattern> PatternDistances()
    {
        // Unlike ClosestPattern, baselines are not applied here, so every single-stroke pattern
        // appears in the list.
        return NamedPatterns.patterns.Select(
            namedPattern => new ClosestPattern(namedPattern, Distance(namedPattern))
        ).ToList();
    }
}

public class ClosestPattern
{
	public float distance;
    public NamedPattern namedPattern;


	public ClosestPattern(NamedPattern _namedPattern, float _distance)
	{
		namedPattern = _namedPattern;
		distance = _distance;
	}
}
