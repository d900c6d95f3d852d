/*
 * Pairs two overlapping drawing strokes and, once both have ended, matches their combined points
 * against double patterns to cast a shared spell. A SpellStarted call while an earlier stroke is
 * still open marks the pair; the next SpellFinished stores its points, and the one after adds its
 * own and runs the match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SpellSync {

    static bool spellCasted = false;
    static bool spellSyncStarted = false;
    static bool spellFinished = false;

    static List<Vector3> mergedData = new List<Vector3>();

    public static void SpellStarted() {
        Debug.Log("Spell Started");
        if (!spellCasted) {
            spellCasted = true;
        } else {
            spellSyncStarted = true;
        }
    }

    public static void ClearSpellCasted() {
        Debug.Log("Spell Started Clear");
        spellCasted = false;
    }

    public static void SpellFinished(List<Vector3> data) {
        Debug.Log("Spell Finished");
        // Clearing this on each finish makes the next start count as a first stroke again.
        spellCasted = false;
        if (spellSyncStarted) {
            if (!spellFinished) {
                spellFinished = true;
                mergedData.AddRange(data);
            } else {
                mergedData.AddRange(data);
                NamedPattern pattern = UtilFunctions.GetClosestDoublePattern(mergedData.ToArray());
                if (pattern != null) {
                    // The cast goes at the mean of all merged points; points (0,0,0) and (2,4,0)
                    // place it at (1,2,0).
                    Vector3 position = mergedData.Aggregate(Vector3.zero, (s, v) => s + v) / mergedData.Count;
                    ((CharacterContainer) GameObject.Find("PlayerContainer").GetComponent("CharacterContainer")).CastSpell("shield_destroi", position, "both");
                }
            }
        }
    }

    /// <summary>
    /// Points accumulate, and two strokes stay a pair, until this runs.
    /// </summary>
    public static void ClearSpellFinished() {
        Debug.Log("Spell Finished Clear");
        spellSyncStarted = false;
        spellFinished = false;
        mergedData.Clear();
    }
}
