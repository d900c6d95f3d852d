/*
 * Checks three components one at a time in an emptied scene: InvertMesh after one frame, the
 * console lines Functions1 writes during a frame, and the caching and disposal of MaterialFactory.
 * xUnit builds a new instance for each test, so the constructor's Game.Clear runs before every
 * test.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class ComponentTests
{
    public ComponentTests()
    {
        Game.Clear();
    }

    [Fact]
    public void InvertMeshFlipsNormalsAndWindingAtStart()
    {
        var mesh = new Mesh { normals = new[] { new Vector3(0, 0, 1), new Vector3(0, 1, 0), new Vector3(1, 0, 0) } };
        mesh.SetTriangles(new[] { 0, 1, 2, 2, 1, 0 }, 0);
        mesh.SetTriangles(new[] { 0, 2, 1 }, 1);
        var text = new GameObject("Text");
        text.AddComponent<MeshFilter>().mesh = mesh;
        text.AddComponent<InvertMesh>();
        // One frame lets the component run: each normal is negated and each triangle swaps its
        // first two indices, so 0,1,2 becomes 1,0,2 and 2,1,0 becomes 1,2,0.
        Engine.Frame();
        Assert.Equal(new[] { new Vector3(0, 0, -1), new Vector3(0, -1, 0), new Vector3(-1, 0, 0) }, mesh.normals);
        Assert.Equal(new[] { 1, 0, 2, 1, 2, 0 }, mesh.GetTriangles(0));
        Assert.Equal(new[] { 2, 0, 1 }, mesh.GetTriangles(1));
    }

    [Fact]
    public void Functions1LogsTheDemoPointsProjectedAndFlattened()
    {
        new GameObject("Functions1").AddComponent<Functions1>();
        var output = new StringWriter();
        var standardOutput = Console.Out;
        Console.SetOut(output);
        try
        {
            Engine.Frame();
        }
        finally
        {
            // Restored in finally so that a failing frame leaves later output going to the console
            // and not to this StringWriter.
            Console.SetOut(standardOutput);
        }
        // The last line ends with a newline, so the split yields a trailing empty string.
        Assert.Equal(new[] { "1 8 -4 0", "1 0", "0.42857143 0.5", "0 1", "" }, output.ToString().Split(Environment.NewLine));
    }

    [Fact]
    public void MaterialFactoryBuildsOneMaterialAShaderUntilDisposed()
    {
        var factory = new MaterialFactory();
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal(HideFlags.DontSave, bloom.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get(""));
        factory.Dispose();
        // Unity's == reads a destroyed object as null, so Dispose destroyed the cached material
        // and the next Get builds a new one.
        Assert.True(bloom == null);
        var again = factory.Get("Hidden/Post FX/Bloom");
        Assert.True(again != null);
        Assert.NotSame(bloom, again);
    }
}
