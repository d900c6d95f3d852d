/*
 * Turns a VR controller's trigger presses into drawn gestures and casts them through the player's
 * CharacterContainer. Trigger down starts a drawing, Update records the position and a particle
 * trail point each frame, and trigger up or a 3-second timeout ends it. A closed drawing that
 * matches a named pattern enters a stopped state, where a vertical flick chooses defense (up) or
 * attack (down), and no flick within half a second casts nothing. Circle, diamond and triangle map
 * to water, fire and earth, and the controller side picks the hand.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ControllerManager : MonoBehaviour
{
    [System.Serializable]
    public enum ControllerType
    {
        Left, Right
    }
    [System.Serializable]
    public enum SpellActionType
    {
        Attack, Defense
    }

    public ControllerManager.ControllerType type;
    private SteamVR_TrackedController device;

    // spell tracking
    private float triggeredAt = -1;
    /// <summary>
    /// -1 marks no waiting drawing; times come from Time.fixedTime.
    /// </summary>
    private float stoppedAt = -1;
    private float SPELL_DURATION = 3.0f; // how much time your drawing will last before it breaks
    /// <summary>
    /// Seconds after a recognized drawing in which a flick must happen.
    /// </summary>
    private float SPELL_ACTION_LIMIT = 0.5f;
    /// <summary>
    /// A drawing casts only if it ends within this distance of its start marker, so the shape has
    /// to be closed.
    /// </summary>
    private float ACTIVATION_DISTANCE = 0.4f;
    /// <summary>
    /// The controller must first move this far from the start marker, so pressing and releasing in
    /// place never casts.
    /// </summary>
    private float ESCAPE_DISTANCE = 0.2f;
    private bool triggered = false;
    private bool stopped = false;
    /// <summary>
    /// Set once the escape distance is passed during the current drawing and cleared by StartSpell
    /// and StopSpell.
    /// </summary>
    private bool canCast = false;
    private List<Vector3> trackedData = new List<Vector3>();
    private List<DrawingElement> drawingElements = new List<DrawingElement>();
    /// <summary>
    /// Vector3.up is the reset value; flicks are measured as the y change from this point.
    /// </summary>
    private Vector3 stoppedPosition = Vector3.up;

    private GameObject spellIndicator;

    // combat
    private GameObject playerContainer;
    /// <summary>
    /// Name of the recognized pattern, null while drawing.
    /// </summary>
    private string spell;
    private Vector3 spellPosition;

    void Start()
    {
        device = GetComponent<SteamVR_TrackedController>();
        device.TriggerClicked += TriggerDown;
        device.TriggerUnclicked += TriggerUp;
        playerContainer = GameObject.Find("PlayerContainer");
        TutorialSync.Load();
    }

    void TriggerDown(object sender, ClickedEventArgs e)
    {
        Debug.Log("Trigger Down");
        TutorialSync.RegisterAction("trigger_down");
        StartSpell();
    }

    /// <summary>
    /// Clears the previous drawing and trail and drops a marker at the start point, which the
    /// escape and closing checks measure against.
    /// </summary>
    void StartSpell()
    {
        triggered = true;
        triggeredAt = Time.fixedTime;
        trackedData.Clear();
        // clear pattern
        canCast = false;
        // remove drawing elements
        DisappearDrawingElements(false);
        drawingElements.Clear();
        SpellSync.SpellStarted();
        // SpellSync.ClearSpellCasted runs half a second later, called by method name through
        // Invoke.
        Invoke("ClearSpellCasted", 0.5f);
        spell = null;
        spellIndicator = UtilFunctions.DrawAtPosition(transform.position, ResourceLoader.spellIndicator);
    }

    void TriggerUp(object sender, ClickedEventArgs e)
    {
        Debug.Log("Trigger Up");
        TutorialSync.RegisterAction("trigger_up");
        StopSpell();
    }

    void StopSpell()
    {
        Debug.Log("Stop spell");
        // The triggered guard makes a second stop, such as trigger up after the timeout, do
        // nothing.
        if (triggered)
        {
            triggered = false;
            triggeredAt = -1f;
            Debug.Log("triggered");
            SpellSync.SpellFinished(trackedData);
            Invoke("ClearSpellFinished", 0.5f);
            // Casting needs both conditions: the controller left the marker and came back near it.
            if (canCast && Vector3.Distance(transform.position, spellIndicator.transform.position) < ACTIVATION_DISTANCE)
            {
                NamedPattern pattern = UtilFunctions.GetClosestPattern(trackedData.ToArray());
                Debug.Log("pattern search");
                if (pattern != null)
                {
                    Debug.Log("pattern found");
                    stopped = true;
                    stoppedAt = Time.fixedTime;
                    stoppedPosition = transform.position;
                    spell = pattern.name;
                    // Mean of all tracked points, e.g. (0,1,0) and (0,3,0) give (0,2,0); it
                    // becomes the spell's origin.
                    spellPosition = trackedData.Aggregate(Vector3.zero, (s, v) => s + v) / trackedData.Count;
                    TutorialSync.RegisterAction("draw_" + spell);
                    // The drawing was recognized, recolor it.
                    RecolorDrawingElements(pattern.name);
                }
                else
                {
                    // The drawing was not recognized, recolor grey.
                    RecolorDrawingElements(null);
                    DisappearDrawingElements(false);
                }
            }
            else
            {
                RecolorDrawingElements(null);
                DisappearDrawingElements(false);
            }
            // The marker goes away whether or not a pattern was found.
            Destroy(spellIndicator);
            canCast = false;
        }
    }

    public void ClearSpellCasted() { SpellSync.ClearSpellCasted(); }
    public void ClearSpellFinished() { SpellSync.ClearSpellFinished(); }

    /// <summary>
    /// Acts only while a recognized drawing waits; null means time ran out and the trail fades as a
    /// failure, and patterns other than circle, diamond and triangle cast nothing.
    /// </summary>
    void BreakSpell(ControllerManager.SpellActionType? actionType)
    {
        Debug.Log("Break spell");
        if (stopped)
        {
            stopped = false;
            stoppedAt = -1f;
            stoppedPosition = Vector3.up;
            if (actionType == ControllerManager.SpellActionType.Attack)
            {
                Debug.Log("Attack!");
                DisappearDrawingElements(true);
                TutorialSync.RegisterAction("attack_" + spell);
                if (spell == "circle")
                {
                    ((CharacterContainer)playerContainer.GetComponent("CharacterContainer")).CastSpell("water_attac", spellPosition, type == ControllerType.Left ? "left" : "right");
                }
                else if (spell == "diamond")
                {
                    ((CharacterContainer)playerContainer.GetComponent("CharacterContainer")).CastSpell("fire_attac", spellPosition, type == ControllerType.Left ? "left" : "right");
                }
                else if (spell == "triangle")
                {
                    ((CharacterContainer)playerContainer.GetComponent("CharacterContainer")).CastSpell("earth_attac", spellPosition, type == ControllerType.Left ? "left" : "right");
                }
            }
            else if (actionType == ControllerManager.SpellActionType.Defense)
            {
                Debug.Log("Defense!");
                DisappearDrawingElements(true);
                TutorialSync.RegisterAction("defend_" + spell);
                if (spell == "circle")
                {
                    ((CharacterContainer)playerContainer.GetComponent("CharacterContainer")).CastSpell("water_protec", spellPosition, type == ControllerType.Left ? "left" : "right");
                }
                else if (spell == "diamond")
                {
                    ((CharacterContainer)playerContainer.GetComponent("CharacterContainer")).CastSpell("fire_protec", spellPosition, type == ControllerType.Left ? "left" : "right");
                }
                else if (spell == "triangle")
                {
                    ((CharacterContainer)playerContainer.GetComponent("CharacterContainer")).CastSpell("earth_protec", spellPosition, type == ControllerType.Left ? "left" : "right");
                }
            }
            else
            {
                DisappearDrawingElements(false);
            }
        }
    }

    /// <summary>
    /// Destroyed elements test false in Unity and are skipped, as are those in
    /// DisappearDrawingElements.
    /// </summary>
    void RecolorDrawingElements(string patternName)
    {
        foreach (var dElement in drawingElements)
        {
            if (dElement)
            {
                dElement.Recolor(patternName);
            }
        }
    }
    void DisappearDrawingElements(bool success)
    {
        foreach (var dElement in drawingElements)
        {
            if (dElement)
            {
                dElement.Disappear(success);
            }
        }
    }

    void Update()
    {
        if (triggered)
        {
            // Checked every frame, so canCast stays true once the controller has left the marker.
            if (Vector3.Distance(transform.position, spellIndicator.transform.position) > ESCAPE_DISTANCE)
            {
                canCast = true;
            }
            trackedData.Add(transform.position);
            drawingElements.Add(UtilFunctions.DrawAtPosition(transform.position));
            // Drawings longer than SPELL_DURATION end as if the trigger were released.
            if (Time.fixedTime - triggeredAt > SPELL_DURATION)
            {
                Debug.Log("Stopping spell");
                StopSpell();
            }
        }
        if (stopped)
        {
            // A rise above 0.25 is defense and a drop below -0.35 is attack, so a drop needs the
            // larger move; e.g. a rise of 0.3 casts a shield.
            float deltaY = (transform.position - stoppedPosition).y;
            if (deltaY > 0.25f)
            {
                Debug.Log("Up!");
                BreakSpell(ControllerManager.SpellActionType.Defense);
            }
            else if (deltaY < -0.35f)
            {
                Debug.Log("Down!");
                BreakSpell(ControllerManager.SpellActionType.Attack);
            }
            else if (Time.fixedTime - stoppedAt > SPELL_ACTION_LIMIT)
            {
                Debug.Log("Action not taken");
                BreakSpell(null);
            }
        }
    }
}
