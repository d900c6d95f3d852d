/*
 * Shared test helper: Clear destroys every scene object and resets the game's static fields, and
 * Start does the same before calling Host.Start. Run, Wait, Move and Draw drive the game only
 * through Host's text commands. Shapes are point lists in the unit square; Draw scales them to 0.6
 * and plays them from the hand's current position, and Cast adds a vertical swing afterwards.
 * Tests run one at a time because they share one scene and its static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's scene afresh for a test, and draws shapes through the example's commands.
/// </summary>
static class Game
{
    /// <summary>
    /// 41 points from angle 0 to 2π in steps of π/20, starting and ending at (0.5, 0); point 10 is
    /// (1, 0.5).
    /// </summary>
    public static readonly Vector2[] Circle = Enumerable.Range(0, 41).Select(i => new Vector2(0.5f + 0.5f * (float)Math.Sin(i * Math.PI / 20), 0.5f - 0.5f * (float)Math.Cos(i * Math.PI / 20))).ToArray();
    /// <summary>
    /// Three sides of 10 points plus the closing corner give 31 points; the diamond's four sides
    /// give 41.
    /// </summary>
    public static readonly Vector2[] Triangle = Path(0.5f, 0, 1, 1, 0, 1, 0.5f, 0);
    public static readonly Vector2[] Diamond = Path(0.5f, 0, 1, 0.5f, 0.5f, 1, 0, 0.5f, 0.5f, 0);

    public static CharacterContainer Player { get { return GameObject.Find("PlayerContainer").GetComponent<CharacterContainer>(); } }
    public static CharacterContainer Enemy { get { return GameObject.Find("EnemyContainer").GetComponent<CharacterContainer>(); } }

    /// <summary>
    /// Empties the scene and sets the game's static state back to how a new run finds it.
    /// </summary>
    public static void Clear()
    {
        foreach (var gameObject in Engine.Scene)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        ScoreManager.playerScore = ScoreManager.enemyScore = 0;
        // Private static fields are reset by reflection: the tutorial index to 0 and every private
        // static bool of SpellSync to false.
        typeof(TutorialSync).GetField("currentTutorial", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        foreach (var field in typeof(SpellSync).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(bool)))
        {
            field.SetValue(null, false);
        }
        SpellSync.ClearSpellFinished();
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 0);
    }

    public static void Start()
    {
        Clear();
        Host.Start();
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Host.Command(command);
        }
    }

    public static void Wait(int frames) { Run("wait " + frames); }

    public static Vector3 Hand(string hand) { return GameObject.Find("Controller (" + hand + ")").transform.position; }

    /// <summary>
    /// Invariant formatting keeps a point as the decimal separator in any culture, giving a command
    /// such as "left 0.3 1.2 0.5".
    /// </summary>
    public static void Move(string hand, Vector3 to) { Run(FormattableString.Invariant($"{hand} {to.x} {to.y} {to.z}")); }

    /// <summary>
    /// Draws the shape, 0.6 across, in the controller's plane from where the controller is.
    /// </summary>
    public static void Draw(string hand, Vector2[] shape)
    {
        var start = Hand(hand);
        Run(hand + " down");
        foreach (var point in shape)
        {
            // Offsets are taken from shape[0], so the first move lands on the start position, and
            // the stroke keeps the hand's z.
            Move(hand, start + new Vector3(point.x - shape[0].x, point.y - shape[0].y, 0) * 0.6f);
        }
        Run(hand + " up");
    }

    /// <summary>
    /// Draws the shape, then swings the hand by swing in y.
    /// </summary>
    public static void Cast(string hand, Vector2[] shape, float swing)
    {
        Draw(hand, shape);
        // The hand is read after drawing, so the swing starts where the stroke ended.
        Move(hand, Hand(hand) + new Vector3(0, swing, 0));
    }

    public static List<T> All<T>() { return Engine.Scene.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList(); }

    public static Color ColorOf(DrawingElement drawing)
    {
        var particles = new ParticleSystem.Particle[1];
        drawing.GetComponent<ParticleSystem>().GetParticles(particles);
        // Assumes the drawing's particle system holds at least one particle; its start color is
        // taken as the drawing's colour.
        return particles[0].startColor;
    }

    public static Vector3[] At(Vector2[] shape) { return shape.Select(p => new Vector3(p.x, p.y, 0.5f)).ToArray(); }

    static Vector2[] Path(params float[] corners)
    {
        var points = new List<Vector2>();
        // c + 3 < Length stops at the last corner that has a successor; each side adds its start
        // and nine interior points, and the final corner is added after the loop.
        for (int c = 0; c + 3 < corners.Length; c += 2)
        {
            for (int step = 0; step < 10; step++)
            {
                points.Add(new Vector2(corners[c] + (corners[c + 2] - corners[c]) * step / 10, corners[c + 1] + (corners[c + 3] - corners[c + 1]) * step / 10));
            }
        }
        points.Add(new Vector2(corners[corners.Length - 2], corners[corners.Length - 1]));
        return points.ToArray();
    }
}
