/*
 * Exercises the pattern matcher directly on Game's shapes lifted to z 0.5, after Engine.Load in
 * the constructor has loaded the named patterns. It covers the best match and the rejection of a
 * scribble, the per-pattern distance list, the 24 rotated copies of a stroke, and the 101 by 101
 * bit grids.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PatternTests
{
    public PatternTests()
    {
        Engine.Load();
    }

    [Fact]
    public void DrawnShapesAreRecognisedAndAScribbleIsNot()
    {
        Assert.Equal("circle", UtilFunctions.GetClosestPattern(Game.At(Game.Circle)).name);
        Assert.Equal("triangle", UtilFunctions.GetClosestPattern(Game.At(Game.Triangle)).name);
        Assert.Equal("diamond", UtilFunctions.GetClosestPattern(Game.At(Game.Diamond)).name);
        var scribble = new[] { new Vector2(0, 0), new Vector2(1, 0.2f), new Vector2(0.1f, 0.5f), new Vector2(0.9f, 0.7f), new Vector2(0.3f, 1), new Vector2(0, 0) };
        // A zigzag that returns to its start matches no pattern, so null comes back in place of a
        // named pattern.
        Assert.Null(UtilFunctions.GetClosestPattern(Game.At(scribble)));
    }

    [Fact]
    public void GetClosestPatternsListsEverySingleStrokePatternWithItsDistance()
    {
        var circle = Game.At(Game.Circle);
        var closest = UtilFunctions.GetClosestPatterns(circle);
        // One entry for each single-stroke named pattern, in loading order, so the triangle
        // appears twice.
        Assert.Equal(new[] { "circle", "triangle", "triangle", "diamond" }, closest.Select(c => c.namedPattern.name));
        var pattern = UtilFunctions.GetPatternFromInput(circle);
        Assert.All(closest, c => Assert.Equal(pattern.Distance(c.namedPattern), c.distance));
        Assert.Equal("cross", UtilFunctions.GetClosestDoublePattern(circle).name);
    }

    [Fact]
    public void GetPatternsFromInputRotatesTheStroke24Times15DegreesApart()
    {
        var triangle = Game.At(Game.Triangle);
        var patterns = UtilFunctions.GetPatternsFromInput(triangle);
        // 24 steps of 15 degrees cover a full turn, so index 0 is the unrotated stroke and index 6
        // the 90 degree copy.
        Assert.Equal(24, patterns.Count);
        Assert.Equal(UtilFunctions.GetPatternFromInput(triangle).data, patterns[0].data);
        // A quarter turn, normalized again, takes (x, y) to (1 - y, x).
        var quarter = patterns[6].data;
        for (int i = 0; i < quarter.Length; i++)
        {
            Assert.Equal(1 - patterns[0].data[i].y, quarter[i].x, 4);
            Assert.Equal(patterns[0].data[i].x, quarter[i].y, 4);
        }
        var rotated = UtilFunctions.Rotate(new Vector2(1, 0), 90);
        // Rotate turns counterclockwise by degrees, so (1, 0) at 90 becomes (0, 1) within five
        // decimals.
        Assert.Equal(0, rotated.x, 5);
        Assert.Equal(1, rotated.y, 5);
    }

    [Fact]
    public void EveryPointOfANamedPatternReadsDistanceZeroFromIt()
    {
        foreach (var named in NamedPatterns.patterns.Concat(NamedPatterns.doublePatterns))
        {
            // Each stored point lies on its own pattern, so its saved distance is exactly 0.
            Assert.All(named.data, point => Assert.Equal(0, named.SavedDistance(point)));
        }
    }

    [Fact]
    public void MatricesMarkTheCellsOfThePoints()
    {
        var named = new NamedPattern("two", new[] { new Vector2(0, 0), new Vector2(0.48f, 0.96f) });
        named.CalculateBitArrayMatrix();
        // The grid is 101 by 101, indexed row * 101 + column, with coordinates scaled by 100:
        // (0.48, 0.96) lands at 96 * 101 + 48 = 9744.
        Assert.Equal(new[] { 0, 9744 }, Enumerable.Range(0, 10201).Where(i => named.matrix[i]));
        // A point at the edge marks its block's cells from row and column 0 on, 6 by 6 inside the grid.
        var mask = new Pattern(new[] { new Vector2(0, 0) }).PatternMatrix();
        var marked = Enumerable.Range(0, 6).SelectMany(y => Enumerable.Range(0, 6).Select(x => y * 101 + x));
        Assert.Equal(marked, Enumerable.Range(0, 10201).Where(i => mask[i]));
    }
}
