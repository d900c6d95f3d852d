/*
 * Runs a linear tutorial: each step shows a message and waits for one named input action, and
 * RegisterAction moves to the next step when that action arrives. Scene objects are looked up by
 * name and cached on first use, and shape markers are raised into view for the drawing steps. Once
 * the final step is current, each further call activates the enemy container and moves it to (0,
 * 0, 20).
 */
using System.Linq;
using UnityEngine;

public static class TutorialSync {

    /// <summary>
    /// Null until Load runs; Load tests only the text field, so all four are found together in one
    /// pass.
    /// </summary>
    static TextMesh tutorialText = null;
    static GameObject tutorialCircle = null;
    static GameObject tutorialTriangle = null;
    static GameObject tutorialDiamond = null;

    public class TutorialMessage {
        public string text;
        public string action;
        public TutorialMessage(string _text, string _action) {
            text = _text;
            action = _action;
        }
    }

    static int currentTutorial = 0;
    /// <summary>
    /// Order is the tutorial's sequence; the three countdown steps each need one trigger press. The
    /// last entry's empty action is the stop condition, so the index never runs past the array
    /// while that entry stays last.
    /// </summary>
    static TutorialMessage[] tutorials = {
        new TutorialMessage("Press trigger to start casting spells", "trigger_down"),
        new TutorialMessage("Let go of trigger to stop casting spells", "trigger_up"),
        new TutorialMessage("Draw a circle while holding trigger\nLet go of it after you finish", "draw_circle"),
        new TutorialMessage("Cast a water (circle) spell\nLet go of trigger and immidiately\nSwing down to attack!", "attack_circle"),
        new TutorialMessage("Cast a water (circle) spell\nLet go of trigger and immidiately\nSwing up to defend!", "defend_circle"),
        new TutorialMessage("Now let's try something different.\nDraw a triangle!", "draw_triangle"),
        new TutorialMessage("Cast an earth (triangle) spell\nLet go of trigger and immidiately\nSwing down to attack!", "attack_triangle"),
        new TutorialMessage("Cast an earth (triangle) spell\nLet go of trigger and immidiately\nSwing up to defend!", "defend_triangle"),
        new TutorialMessage("Now let's try something different.\nDraw a diamond!", "draw_diamond"),
        new TutorialMessage("Cast a diamond (fire) spell\nLet go of trigger and immidiately\nSwing down to attack!", "attack_diamond"),
        new TutorialMessage("Cast a diamond (fire) spell\nLet go of trigger and immidiately\nSwing up to defend!", "defend_diamond"),
        new TutorialMessage("Defend from fire with water\nfrom water with fire\nfrom earth with earth!\nPress trigger to continue...", "trigger_down"),
        new TutorialMessage("Press trigger 3 times to start playing!", "trigger_down"),
        new TutorialMessage("Press trigger 2 times to start playing!", "trigger_down"),
        new TutorialMessage("Press trigger 1 time to start playing!", "trigger_down"),
        new TutorialMessage(string.Empty, string.Empty),
    };

    /// <summary>
    /// GameObject.Find only returns active objects, so these names must match active scene objects
    /// before the first call.
    /// </summary>
    public static void Load() {
        if (tutorialText == null) {
            tutorialText = GameObject.Find("Tutorial Text").GetComponent<TextMesh>();
            tutorialCircle = GameObject.Find("Tutorial Circle");
            tutorialTriangle = GameObject.Find("Tutorial Triangle");
            tutorialDiamond = GameObject.Find("Tutorial Diamond");
        }
    }

    /// <summary>
    /// The shape markers are moved without calling Load, so they must already be loaded, by Load or
    /// an earlier text update, before a call reaches the placement checks.
    /// </summary>
    public static void RegisterAction(string action) {
        // At the final step every call re-activates the enemy and returns before any matching, so
        // the tutorial stays finished.
        if (tutorials[currentTutorial].action == string.Empty) {
            GameObject enemy = GameObject.Find("EnemyContainer");
            enemy.GetComponent<CharacterContainer>().characterType = CharacterContainer.CharacterType.ComputerActive;

            enemy.transform.position = new Vector3(0, 0, 20f);
            return;
        }

        // Only an exact match advances, so one call moves at most one step.
        if (tutorials[currentTutorial].action == action) {
            currentTutorial++;
            RedrawText();
        }

        // Placement checks the step current after any advance: finishing "trigger_up" at index 1
        // makes "draw_circle" current, raising the circle to y 3 and dropping the others to y -3.
        // Attack and defend steps match no branch, so the markers keep their last places.
        if (tutorials[currentTutorial].action == "draw_circle") {
            tutorialCircle.transform.position = new Vector3(0, 3, 4);
            tutorialTriangle.transform.position = new Vector3(0, -3, 4);
            tutorialDiamond.transform.position = new Vector3(0, -3, 4);
        }
        
        if (tutorials[currentTutorial].action == "draw_triangle") {
            tutorialCircle.transform.position = new Vector3(0, -3, 4);
            tutorialTriangle.transform.position = new Vector3(0, 3, 4);
            tutorialDiamond.transform.position = new Vector3(0, -3, 4);
        }

        if (tutorials[currentTutorial].action == "draw_diamond") {
            tutorialCircle.transform.position = new Vector3(0, -3, 4);
            tutorialTriangle.transform.position = new Vector3(0, -3, 4);
            tutorialDiamond.transform.position = new Vector3(0, 3, 4);
        }

        if (tutorials[currentTutorial].action == "trigger_down") {
            tutorialCircle.transform.position = new Vector3(0, -3, 4);
            tutorialTriangle.transform.position = new Vector3(0, -3, 4);
            tutorialDiamond.transform.position = new Vector3(0, -3, 4);
        }
    }

    static void RedrawText() {
        SetText(tutorials[currentTutorial].text);
    }

    /// <summary>
    /// Calling Load here lets the first text change find the scene objects on demand.
    /// </summary>
    static void SetText(string text) {
        Load();
        tutorialText.text = text;
    }

}
