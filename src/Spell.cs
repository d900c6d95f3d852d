using UnityEngine;

public class Spell : MonoBehaviour {
    public string type;
    public int creatorID;
    /// <summary>
    /// Static, so one value is shared by every spell.
    /// </summary>
    public static float speed = 5f;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
