/*
 * Sets up seated SteamVR tracking at startup, and clones an object onto the "attach" child of
 * every object with a given name, skipping any that already hold that copy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Valve.VR;

public class Main : MonoBehaviour
{
    void Start()
    {
        ResourceLoader.Init();
        SteamVR_Render.instance.trackingSpace = ETrackingUniverseOrigin.TrackingUniverseSeated;
        // Resetting the seated zero pose after switching to seated tracking makes the current head
        // pose the origin.
        OpenVR.System.ResetSeatedZeroPose();
    }
    void Update() { }

    private GameObject floor;
    private GameObject playerContainer;

    void linkAttachToGameObject(string attachName, GameObject gameObject)
    {
        
        // FindObjectsOfTypeAll also returns inactive objects, not only active scene objects.
        IEnumerable<GameObject> prototypeHands = Resources
            .FindObjectsOfTypeAll<GameObject>()
            .Where(obj => obj.name == attachName);
        
        if (prototypeHands != null)
        {
            foreach (var handPrototype in prototypeHands)
            {
                GameObject handAttach = handPrototype.transform.Find("attach").gameObject;
                /// Add attached objects to hands
                string newObjName = attachName+"-"+gameObject.name+"-attached";
                // The composed name lets repeated calls skip existing copies; for example, "left"
                // and "wand" give "left-wand-attached".
                if (handAttach.transform.Find(newObjName) == null)
                {
                    GameObject wandModelAttached = GameObject.Instantiate(gameObject);
                    wandModelAttached.name = newObjName;
                    // Copying the attach point's pose before parenting places the clone exactly on
                    // it.
                    wandModelAttached.transform.position = handAttach.transform.position;
                    wandModelAttached.transform.rotation = handAttach.transform.rotation;
                    wandModelAttached.transform.parent = handAttach.transform;
                }
            }
        }
    }
}
