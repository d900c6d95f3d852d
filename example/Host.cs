using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene, loads the game, runs its frames and feeds the controllers from
/// commands, one a line.
/// </summary>
public static class Host
{
    static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
    }

    public static void Start()
    {
        Scene.Build();
        Engine.Load();
        Engine.Frame();
    }

    /// <summary>
    /// left|right down|up, left|right X Y Z, wait N, axis NAME VALUE, show. A line it can't read is
    /// reported on standard error and skipped.
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        GameObject controller = words.Length == 0 ? null : GameObject.Find(words[0] == "left" ? "Controller (left)" : words[0] == "right" ? "Controller (right)" : "");
        if (controller != null && words.Length == 2 && (words[1] == "down" || words[1] == "up"))
        {
            controller.GetComponent<SteamVR_TrackedController>().SetTrigger(words[1] == "down");
        }
        else if (controller != null && numbers.Length == 3 && !numbers.Any(float.IsNaN))
        {
            controller.transform.position = new Vector3(numbers[0], numbers[1], numbers[2]);
            Engine.Frame();
        }
        else if (line.Trim() == "show")
        {
            foreach (var gameObject in Engine.Scene)
            {
                Console.WriteLine(gameObject.name + " " + gameObject.transform.position);
            }
        }
        else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int frames))
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
        }
        else if (words.Length == 3 && words[0] == "axis" && !float.IsNaN(numbers[1]))
        {
            Engine.SetAxis(words[1], numbers[1]);
        }
        else
        {
            Console.Error.WriteLine("cannot read: " + line);
        }
    }
}
