/*
 * Holds one character's combat state and spawns its spells and shields. Humans and idle computers
 * act only when CastSpell is called from outside, while an active computer calls it by itself with
 * a random spell and hand every 100 to 499 frames. CastSpell first drops the shield held in the
 * given hand, then routes by spell name to ThrowSpell, which launches a projectile at another
 * tagged character, or to SummonShield, which places a wall in front of the caster. activeShields
 * is shared by these methods and holds at most one shield per hand. Hits from another character's
 * spell are reported to ScoreManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterContainer : MonoBehaviour
{
    public enum CharacterType
    {
        Human, ComputerActive, ComputerIdle
    }

    /// <summary>
    /// Offset along z from the character to a summoned shield; SummonShield flips its sign for
    /// active computers.
    /// </summary>
    private float shieldDistance;
    private SphereCollider sphereCollider;
    public CharacterContainer.CharacterType characterType;
    /// <summary>
    /// Keyed by "left" and "right"; a null value means that hand holds no shield.
    /// </summary>
    public Dictionary<string, GameObject> activeShields;
    /// <summary>
    /// Frames left before an active computer casts again; it starts at 0, so the first cast happens
    /// on the first frame.
    /// </summary>
    private int spellDelay;
    private string[] spells;
    private string[] hands;

    public CharacterContainer()
    {
        shieldDistance = 5f;

        activeShields = new Dictionary<string, GameObject>()
        {
            { "left", null },
            { "right", null }
        };
        // Names follow element_kind; CastSpell splits them at the underscore, and the kind must be
        // attac or protec for anything to happen.
        spells = new string[6] { "fire_attac", "fire_protec", "water_attac", "water_protec", "earth_attac", "earth_protec" };
        hands = new string[2] { "left", "right" };
    }

    void Start()
    {
        sphereCollider = GetComponent<SphereCollider>();
    }

    void Update()
    {
        if (characterType == CharacterType.ComputerActive)
        {
            // After a cast the delay is set to 100 to 499 (the upper bound of the int Range is
            // exclusive) and counts down by one per frame until it is 0 again.
            if (spellDelay == 0)
            {
                CastSpell(spells[Random.Range(0, spells.Length)], gameObject.transform.position, hands[Random.Range(0, hands.Length)]);
                spellDelay = Random.Range(100, 500);
            }
            spellDelay--;
        }
    }

    public void CastSpell(string spell, Vector3 origin, string hand)
    {
        // "both" clears every hand; the keys are copied to a list because assigning dictionary
        // values while enumerating its keys would throw.
        if (hand == "both")
        {
            foreach (string key in new List<string>(activeShields.Keys))
            {
                Destroy(activeShields[key]);
                activeShields[key] = null;
            }
        }
        // Any cast through a hand drops the shield that hand held, attacks included; a hand name
        // that is not a key, such as "both", is skipped here.
        if (activeShields.ContainsKey(hand) && activeShields[hand] != null)
        {
            Destroy(activeShields[hand]);
            activeShields[hand] = null;
        }
        // shield_destroi is checked first; otherwise the text after the underscore picks attack or
        // shield and the text before is the element, e.g. water_protec summons a water shield.
        if (spell == "shield_destroi")
        {
            ThrowSpell("destroyer", origin);
        }
        else if (spell.Split('_')[1] == "attac")
        {
            ThrowSpell(spell.Split('_')[0], origin);
        }
        else if (spell.Split('_')[1] == "protec")
        {
            SummonShield(spell.Split('_')[0], hand);
        }
    }

    public void SummonShield(string type, string hand)
    {
        float distance;
        // Example: a human at z = 10 gets its shield at z = 15, an active computer at z = 10 gets
        // it at z = 5; the shield's y is always 0.
        if (characterType == CharacterType.ComputerActive)
        {
            distance = -1 * shieldDistance;
        }
        else
        {
            distance = shieldDistance;
        }
        var newShield = Instantiate(
            ResourceLoader.shield,
            new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z + distance),
            Quaternion.identity
        );
        ((Shield)newShield.GetComponent("Shield")).creatorID = gameObject.GetInstanceID();
        // Elements other than fire, water and earth fall back to the fire wall.
        GameObject shieldElement;
        switch (type)
        {
            case "fire":
                shieldElement = Instantiate(
                    ResourceLoader.fireWall,
                    new Vector3(0, 0, 0),
                    Quaternion.identity,
                    newShield.transform
                );
                break;
            case "water":
                shieldElement = Instantiate(
                    ResourceLoader.waterWall,
                    new Vector3(0, 0, 0),
                    Quaternion.identity,
                    newShield.transform
                );
                break;
            case "earth":
                shieldElement = Instantiate(
                    ResourceLoader.earthWall,
                    new Vector3(0, 0, 0),
                    Quaternion.identity,
                    newShield.transform
                );
                break;
            default:
                shieldElement = Instantiate(
                    ResourceLoader.fireWall,
                    new Vector3(0, 0, 0),
                    Quaternion.identity,
                    newShield.transform
                );
                break;
        }

        ((Shield)newShield.GetComponent("Shield")).type = type;
        // Stored so the next cast through this hand destroys this shield.
        activeShields[hand] = newShield;
        // The wall is parented to the shield container and put at its local origin, so it sits
        // exactly where the container does.
        shieldElement.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void ThrowSpell(string type, Vector3 origin)
    {
        // The container is spawned at the thrower's x and z with y = -100, tagged with the
        // thrower's instance ID so OnTriggerEnter ignores it, then moved to origin before its
        // velocity is set.
        var throwerPosition = gameObject.transform.position;
        throwerPosition.y = -100;
        var container = Instantiate(
            ResourceLoader.spell,
            throwerPosition,
            Quaternion.identity
        );
        ((Spell)container.GetComponent("Spell")).creatorID = gameObject.GetInstanceID();
        container.transform.position = origin;
        GameObject spellElement;
        // Types other than fire, water and earth, including "destroyer" from shield_destroi, get
        // the fireball visual, but the Spell component keeps the given type.
        switch (type)
        {
            case "fire":
                spellElement = Instantiate(
                    ResourceLoader.fireBall,
                    new Vector3(0, 0, 0),
                    Quaternion.identity,
                    container.transform
                );
                break;
            case "water":
                spellElement = Instantiate(
                    ResourceLoader.waterBall,
                    new Vector3(0, 0, 0),
                    Quaternion.identity,
                    container.transform
                );
                break;
            case "earth":
                spellElement = Instantiate(
                    ResourceLoader.earthBall,
                    new Vector3(0, 0, 0),
                    Quaternion.identity,
                    container.transform
                );
                break;
            default:
                spellElement = Instantiate(
                    ResourceLoader.fireBall,
                    new Vector3(0, 0, 0),
                    Quaternion.identity,
                    container.transform
                );
                break;
        }
        spellElement.transform.localPosition = new Vector3(0, 0, 0);
        ((Spell)container.GetComponent("Spell")).type = type;
        // The rigidbody is launched at once; ThrowSpell gives it no further steering.
        container.GetComponent<Rigidbody>().velocity = TargetDirection(origin);
    }

    /// <summary>
    /// Targets the last object tagged CharacterContainer that is not this one and returns a
    /// velocity of length Spell.speed toward it, aimed at height 1. Example: origin (0,1,0) and
    /// target at (0,0,10) give (0,0,10), magnitude 10, so the result is (0,0,Spell.speed). With no
    /// other character the spell gets zero velocity.
    /// </summary>
    private Vector3 TargetDirection(Vector3 origin)
    {
        var containers = GameObject.FindGameObjectsWithTag("CharacterContainer");
        GameObject target = null;
        foreach (var container in containers)
        {
            if (container == gameObject)
            {
                continue;
            }
            target = container;
        }
        if (target != null)
        {
            Vector3 targetPosition = target.transform.position;
            targetPosition.y = 1f;
            var spellTrajectory = targetPosition - origin;
            return spellTrajectory / spellTrajectory.magnitude * Spell.speed;
        }
        return new Vector3(0, 0, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent("Spell") != null)
        {
            Spell detectedSpell = (Spell)other.gameObject.GetComponent("Spell");
            // The caster's own spells pass through; a foreign one is scored against this
            // character's type and removed.
            if (detectedSpell.creatorID != gameObject.GetInstanceID())
            {
                ScoreManager.GotRekt(characterType);
                Destroy(other.gameObject);
            }
        }
    }
}
