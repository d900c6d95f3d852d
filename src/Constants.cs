/*
 * Shared lookup tables: the tint for each recognized drawing pattern, used when recoloring trails,
 * and a map from each spell element to another element, with fire and water paired and earth
 * mapped to itself.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Constants
{
    public static Dictionary<string, Color> colors = new Dictionary<string, Color>
    {
        { "circle", new Color(0.27f, 0.815f, 0.968f, 1f) },
        { "triangle", new Color(0.27f, 0.968f, 0.35f, 1f) },
        { "diamond", new Color(0.969f, 0.42f, 0.27f, 1f) }
    };
    public static Dictionary<string, string> blockingSpellTypes = new Dictionary<string, string>
    {
        { "fire", "water" },
        { "water", "fire" },
        { "earth", "earth" },
    };
}
