/*
 * Holds prefab references loaded from Unity's Resources folder so other code can instantiate them
 * by field instead of by path. Init has to run before a field it fills is read; until then every
 * field is null.
 */
using UnityEngine;

public static class ResourceLoader {
    public static GameObject drawingElement;
    public static GameObject shield;
    public static GameObject stoneWall;
    public static GameObject fireWall;
    public static GameObject waterWall;
    public static GameObject earthWall;
    public static GameObject spellIndicator;
    public static GameObject spell;
    public static GameObject fireBall;
    public static GameObject waterBall;
    public static GameObject earthBall;

    /// <summary>
    /// Paths are relative to a Resources folder; Resources.Load returns null when nothing is found
    /// there, so a misnamed asset leaves its field null instead of failing here.
    /// </summary>
    public static void Init() {
        drawingElement = (GameObject) Resources.Load("Prefabs/DrawingElement");
        shield = (GameObject) Resources.Load("Prefabs/Shield");
        fireWall = (GameObject) Resources.Load("Prefabs/FireWall");
        waterWall = (GameObject) Resources.Load("Prefabs/WaterWall");
        earthWall = (GameObject) Resources.Load("Prefabs/EarthWall");
        spellIndicator = (GameObject) Resources.Load("Prefabs/SpellIndicator");
        spell = (GameObject) Resources.Load("Prefabs/Spell");
        fireBall = (GameObject) Resources.Load("Prefabs/FireBall");
        waterBall = (GameObject) Resources.Load("Prefabs/WaterBall");
        earthBall = (GameObject) Resources.Load("Prefabs/EarthBall");
    }
}
