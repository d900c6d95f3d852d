/*
 * End-to-end tests that start the game afresh, steer the controllers through Game's commands, then
 * inspect scene objects, scores, the tutorial text and the enemy's state. Frame counts assume 50
 * frames a second: 50 frames move the camera one unit at one unit a second, 150 frames are the
 * three seconds of drawing, and 30 frames are 0.6 s.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Valve.VR;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// The colour given to an unrecognised or unfinished drawing.
    /// </summary>
    static readonly Color grey = new Color(0.5f, 0.5f, 0.5f, 1f);

    /// <summary>
    /// Checks that the spell flies at Spell.speed towards the enemy's position raised to y = 1,
    /// with its direction matching within 1e-3.
    /// </summary>
    static void AssertAimedAtEnemy(Spell spell)
    {
        var target = Game.Enemy.transform.position;
        target.y = 1;
        var velocity = spell.GetComponent<Rigidbody>().velocity;
        Assert.Equal(Spell.speed, velocity.magnitude, 4);
        Assert.True(Vector3.Distance(velocity.normalized, (target - spell.transform.position).normalized) < 1e-3f);
    }

    [Fact]
    public void StartLoadsPrefabsAndPatternsAndSeatsTracking()
    {
        // Every public static ResourceLoader field except stoneWall is nulled, so the later
        // asserts show that Start fills them again.
        var prefabs = typeof(ResourceLoader).GetFields().Where(f => f.Name != "stoneWall").ToList();
        prefabs.ForEach(f => f.SetValue(null, null));
        NamedPatterns.patterns = null;
        // Standing tracking and the recorded reset count let the test show that Start switches to
        // seated tracking and resets the seated zero pose exactly once.
        SteamVR_Render.instance.trackingSpace = ETrackingUniverseOrigin.TrackingUniverseStanding;
        int resets = OpenVR.System.seatedZeroPoseResets;
        Game.Start();
        Assert.All(prefabs, f => Assert.NotNull(f.GetValue(null)));
        Assert.Equal(new[] { "circle", "triangle", "triangle", "diamond" }, NamedPatterns.patterns.Select(p => p.name));
        Assert.Equal(ETrackingUniverseOrigin.TrackingUniverseSeated, SteamVR_Render.instance.trackingSpace);
        Assert.Equal(resets + 1, OpenVR.System.seatedZeroPoseResets);
    }

    [Fact]
    public void DrawnCircleIsRecognisedAndRecoloured()
    {
        Game.Start();
        Game.Draw("left", Game.Circle);
        var drawing = Game.All<DrawingElement>();
        // Draw sends one move per shape point and one DrawingElement appears per move, 41 for the
        // circle.
        Assert.Equal(Game.Circle.Length, drawing.Count);
        Assert.All(drawing, d => Assert.Equal(Constants.colors["circle"], Game.ColorOf(d)));
    }

    [Fact]
    public void UnclosedOrUnknownStrokesTurnGreyAndFade()
    {
        Game.Start();
        // The first 15 triangle points are one side and half of the next, an open stroke; it turns
        // grey and is gone 26 frames later.
        Game.Draw("left", Game.Triangle.Take(15).ToArray());
        Assert.All(Game.All<DrawingElement>(), d => Assert.Equal(grey, Game.ColorOf(d)));
        Game.Wait(26);
        Assert.Empty(Game.All<DrawingElement>());
        // A closed stroke that matches no pattern also turns grey.
        Game.Draw("right", new[] { new Vector2(0, 0), new Vector2(1, 0.2f), new Vector2(0.1f, 0.5f), new Vector2(0.9f, 0.7f), new Vector2(0.3f, 1), new Vector2(0, 0) });
        Assert.All(Game.All<DrawingElement>(), d => Assert.Equal(grey, Game.ColorOf(d)));
    }

    [Fact]
    public void DrawingHeldPastThreeSecondsStopsByItself()
    {
        Game.Start();
        // The trigger stays down with no movement; at 150 frames the indicator is still there, and
        // two frames later it is gone and the points are grey.
        Game.Run("left down");
        Game.Wait(150);
        Assert.True(GameObject.Find("SpellIndicator(Clone)") != null);
        Game.Wait(2);
        Assert.True(GameObject.Find("SpellIndicator(Clone)") == null);
        Assert.All(Game.All<DrawingElement>(), d => Assert.Equal(grey, Game.ColorOf(d)));
    }

    [Theory]
    [InlineData("circle", "water")]
    [InlineData("triangle", "earth")]
    [InlineData("diamond", "fire")]
    public void SwingDownThrowsTheShapesElementAtTheEnemy(string shape, string element)
    {
        Game.Start();
        // A downward swing of 0.4 after the shape throws that shape's element, owned by the
        // player's instance ID, and raises no shield.
        Game.Cast("left", shape == "circle" ? Game.Circle : shape == "triangle" ? Game.Triangle : Game.Diamond, -0.4f);
        var spell = Game.All<Spell>().Single();
        Assert.Equal(element, spell.type);
        Assert.Equal(Game.Player.gameObject.GetInstanceID(), spell.creatorID);
        AssertAimedAtEnemy(spell);
        Assert.Empty(Game.All<Shield>());
    }

    [Fact]
    public void SwingUpRaisesTheElementsShieldFiveInFront()
    {
        Game.Start();
        // An upward swing of 0.3 raises the shield at (0, 0, 5) and files it under the hand that
        // drew it.
        Game.Cast("right", Game.Circle, 0.3f);
        var shield = Game.All<Shield>().Single();
        Assert.Equal("water", shield.type);
        Assert.Equal(new Vector3(0, 0, 5), shield.transform.position);
        Assert.Same(shield.gameObject, Game.Player.activeShields["right"]);
        Assert.Empty(Game.All<Spell>());
    }

    [Fact]
    public void NoSwingCastsNothingAndTheDrawingFades()
    {
        Game.Start();
        Game.Draw("left", Game.Circle);
        // Two drops of 0.3 made 26 frames apart cast nothing, and 51 frames after the stroke the
        // drawing has faded.
        Game.Move("left", Game.Hand("left") + new Vector3(0, -0.3f, 0));
        Game.Wait(26);
        Game.Move("left", Game.Hand("left") + new Vector3(0, -0.3f, 0));
        Game.Wait(25);
        Assert.Empty(Game.All<DrawingElement>());
        Assert.Empty(Game.All<Spell>());
        Assert.Empty(Game.All<Shield>());
    }

    [Fact]
    public void CrossDrawnWithBothHandsDropsShieldsAndThrowsADestroyer()
    {
        Game.Start();
        Game.Player.CastSpell("water_protec", Vector3.zero, "left");
        Game.Player.CastSpell("fire_protec", Vector3.zero, "right");
        Vector3 left = Game.Hand("left"), right = Game.Hand("right");
        // Both triggers go down framesBetweenPresses apart, then 11 paired steps of 0.06 move left
        // up and right and right up and left, so the strokes cross over 0.6 in x and y.
        void Cross(int framesBetweenPresses)
        {
            Game.Run("left down", "wait " + framesBetweenPresses, "right down");
            for (int i = 0; i <= 10; i++)
            {
                Game.Move("left", left + new Vector3(0.06f, 0.06f, 0) * i);
                Game.Move("right", right + new Vector3(-0.06f, 0.06f, 0) * i);
            }
            Game.Run("left up", "right up");
        }
        Cross(0);
        // Unity's == reads the destroyed shields as null.
        Assert.All(Game.Player.activeShields.Values, s => Assert.True(s == null));
        Assert.Empty(Game.All<Shield>());
        var spell = Game.All<Spell>().Single();
        Assert.Equal("destroyer", spell.type);
        AssertAimedAtEnemy(spell);
        // Presses 0.6 s apart are two single strokes, also after a pair.
        Game.Wait(200);
        Game.Move("left", left);
        Game.Move("right", right);
        Cross(30);
        Assert.Empty(Game.All<Spell>());
    }

    [Fact]
    public void HitsScoreForTheOtherSide()
    {
        Game.Start();
        var score = GameObject.Find("SCORE").GetComponent<TextMesh>();
        // The enemy's earth attack from its own position hits the player within 100 frames; the
        // score reads player first, so "0 - 1".
        Game.Enemy.CastSpell("earth_attac", Game.Enemy.transform.position, "left");
        Game.Wait(100);
        Assert.Empty(Game.All<Spell>());
        Assert.Equal("0 - 1", score.text);
        Game.Player.CastSpell("fire_attac", new Vector3(0, 1, 0.5f), "left");
        var spell = Game.All<Spell>().Single();
        // Stepping frame by frame stops the fire short of z 7.8; the enemy is made active only
        // then, and the hit within 10 frames scores "1 - 1".
        while (spell.transform.position.z < 7.8f)
        {
            Engine.Frame();
        }
        Game.Enemy.characterType = CharacterContainer.CharacterType.ComputerActive;
        Game.Wait(10);
        Assert.True(spell == null);
        Assert.Equal("1 - 1", score.text);
    }

    [Fact]
    public void IdleComputersHitsAndCastersOwnSpellsCountForNobody()
    {
        Game.Start();
        Game.Player.CastSpell("fire_attac", Vector3.zero, "left");
        var spell = Game.All<Spell>().Single();
        // Cast from the origin, the fire lives for two frames and is gone within 100, yet nobody
        // scores and the score text is never set.
        Game.Wait(2);
        Assert.True(spell != null);
        Game.Wait(100);
        Assert.True(spell == null);
        Assert.Equal(0, ScoreManager.playerScore + ScoreManager.enemyScore);
        Assert.Null(GameObject.Find("SCORE").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void ShieldBlocksItsCounterElementFromTheOtherSideOnly()
    {
        Game.Start();
        Game.Player.CastSpell("water_protec", Vector3.zero, "left");
        Game.Enemy.CastSpell("fire_attac", Game.Enemy.transform.position, "left");
        var fire = Game.All<Spell>().Single();
        // The water shield destroys the enemy's fire within 60 frames, while the earth attack gets
        // through and scores for the enemy.
        Game.Wait(60);
        Assert.True(fire == null);
        Game.Enemy.CastSpell("earth_attac", Game.Enemy.transform.position, "left");
        Game.Wait(100);
        Assert.Equal(1, ScoreManager.enemyScore);
        // The player's own fire from the other hand passes its own shield and is still flying
        // beyond z 7.5 after 80 frames.
        Game.Player.CastSpell("fire_attac", new Vector3(0, 1, 0.5f), "right");
        var own = Game.All<Spell>().Single();
        Game.Wait(80);
        Assert.True(own != null && own.transform.position.z > 7.5f);
    }

    [Fact]
    public void ShieldIsReplacedByTheHandsNextCastAndDismissedAfterSixSeconds()
    {
        Game.Start();
        Game.Player.CastSpell("earth_protec", Vector3.zero, "left");
        var first = Game.Player.activeShields["left"];
        // A second shield from the same hand destroys the first, leaving only the fire shield.
        Game.Player.CastSpell("fire_protec", Vector3.zero, "left");
        var shield = Game.Player.activeShields["left"];
        Assert.True(first == null);
        Assert.Equal("fire", Game.All<Shield>().Single().type);
        // Dismissed at 6 s, it goes once its particles' 5 s lifetime has passed.
        Game.Wait(550);
        Assert.True(shield != null);
        Game.Wait(2);
        Assert.True(shield == null);
    }

    [Fact]
    public void ComputerCastsOnItsFirstFrameThenAfter100To499Frames()
    {
        Game.Start();
        var enemy = Game.Enemy;
        enemy.characterType = CharacterContainer.CharacterType.ComputerActive;
        int id = enemy.gameObject.GetInstanceID(), newest = 0;
        var casts = new List<int>();
        // Stops after 500 frames or once two casts have been seen.
        for (int frame = 0; frame < 500 && casts.Count < 2; frame++)
        {
            Engine.Frame();
            // A frame counts as a cast when the largest instance ID among the enemy's spells and
            // shields exceeds the largest seen so far; 0 stands for none.
            int cast = Game.All<Spell>().Where(s => s.creatorID == id).Select(s => s.GetInstanceID())
                .Concat(Game.All<Shield>().Where(s => s.creatorID == id).Select(s => s.GetInstanceID())).DefaultIfEmpty(0).Max();
            if (cast > newest)
            {
                newest = cast;
                casts.Add(frame);
            }
        }
        Assert.Equal(0, casts[0]);
        Assert.InRange(casts[1], 100, 499);
    }

    [Fact]
    public void TutorialAdvancesOnEachExpectedActionThenActivatesTheEnemy()
    {
        Game.Start();
        var text = GameObject.Find("Tutorial Text").GetComponent<TextMesh>();
        float Height(string shape) => GameObject.Find("Tutorial " + shape).transform.position.y;
        // Two presses show the release prompt; releasing raises the circle to y 3 while the
        // triangle and diamond sit at -3.
        Game.Run("left down", "left down");
        Assert.Equal("Let go of trigger to stop casting spells", text.text);
        Game.Run("left up");
        Assert.Equal(new[] { 3f, -3f, -3f }, new[] { Height("Circle"), Height("Triangle"), Height("Diamond") });
        // Each shape needs an attack and then a shield before the next shape rises; after the
        // diamond all three are lowered.
        Game.Cast("left", Game.Circle, -0.4f);
        Assert.EndsWith("Swing up to defend!", text.text);
        Game.Cast("left", Game.Circle, 0.3f);
        Assert.Equal(new[] { -3f, 3f, -3f }, new[] { Height("Circle"), Height("Triangle"), Height("Diamond") });
        Game.Cast("left", Game.Triangle, -0.4f);
        Game.Cast("left", Game.Triangle, 0.3f);
        Assert.Equal(new[] { -3f, -3f, 3f }, new[] { Height("Circle"), Height("Triangle"), Height("Diamond") });
        Game.Cast("left", Game.Diamond, -0.4f);
        Game.Cast("left", Game.Diamond, 0.3f);
        Assert.Equal(new[] { -3f, -3f, -3f }, new[] { Height("Circle"), Height("Triangle"), Height("Diamond") });
        // Three presses bring the start prompt with the enemy still idle; one more press and
        // release activates it at (0, 0, 20).
        Game.Run("left down", "left down", "left down");
        Assert.Equal("Press trigger 1 time to start playing!", text.text);
        Assert.Equal(CharacterContainer.CharacterType.ComputerIdle, Game.Enemy.characterType);
        Game.Run("left down", "left up");
        Assert.Equal(CharacterContainer.CharacterType.ComputerActive, Game.Enemy.characterType);
        Assert.Equal(new Vector3(0, 0, 20), Game.Enemy.transform.position);
    }

    [Fact]
    public void CameraMovesOneUnitASecondAlongTheAxes()
    {
        Game.Start();
        var camera = GameObject.Find("Camera").transform;
        var start = camera.position;
        // 50 frames at Horizontal 1 and Vertical -0.5 move the camera +1 in x and -0.5 in y.
        Game.Run("axis Horizontal 1", "axis Vertical -0.5", "wait 50");
        Assert.Equal(start.x + 1, camera.position.x, 4);
        Assert.Equal(start.y - 0.5f, camera.position.y, 4);
    }
}
