/*
 * A timed shield that removes itself after six seconds and destroys entering spells of the type it
 * counters, unless the spell shares the shield's creator ID.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class Shield : MonoBehaviour
{
    
    public string type;
    public int creatorID;
    float shieldDuration = 6;

    // Start is called before the first frame update
    void Start()
    {
        // Invoke finds Dismiss by name, so renaming that method silently stops the timeout.
        Invoke("Dismiss", shieldDuration);
    }

    public void Dismiss() {
        ParticleSystem particles = GetComponentInChildren<ParticleSystem>();
        if (particles != null) {
            particles.Stop();
            // Waiting one particle start lifetime lets particles already emitted finish before the
            // object goes.
            Destroy(gameObject, particles.main.startLifetime.constantMax);
        } else {
            Destroy(gameObject);
        }
    }

// Update is called once per frame
    void Update() {

    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.GetComponent("Spell") != null) {
            Spell spell = (Spell) other.gameObject.GetComponent("Spell");
            if (spell.type == Constants.blockingSpellTypes[type] && spell.creatorID != creatorID) {
                Debug.Log("shield blocked spell");
                Destroy(other.gameObject);
            }
        }
    }

}
