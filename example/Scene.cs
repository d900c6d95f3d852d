/*
 * Builds the objects that the game's scripts look up by name or tag. Host.Start calls it before
 * Engine.Load and the first Engine.Frame, so every object here already exists when any Start
 * method runs. The two containers share the tag "CharacterContainer" and a sphere collider of
 * radius 1. Each controller pairs a SteamVR_TrackedController with a ControllerManager for its
 * side.
 */
using UnityEngine;

/// <summary>
/// Builds the objects that the scripts find by name, as the game's scene holds them.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        AddContainer("PlayerContainer", CharacterContainer.CharacterType.Human, Vector3.zero);
        AddContainer("EnemyContainer", CharacterContainer.CharacterType.ComputerIdle, new Vector3(0, 0, 10));
        // Host.Command maps "left" and "right" to exactly these names, so renaming a controller
        // stops those commands from finding it.
        AddController("Controller (left)", ControllerManager.ControllerType.Left, new Vector3(-0.3f, 1, 0.5f));
        AddController("Controller (right)", ControllerManager.ControllerType.Right, new Vector3(0.3f, 1, 0.5f));
        new GameObject("SCORE").AddComponent<TextMesh>();
        new GameObject("Tutorial Text").AddComponent<TextMesh>();
        foreach (var name in new[] { "Tutorial Circle", "Tutorial Triangle", "Tutorial Diamond" })
        {
            new GameObject(name).transform.position = new Vector3(0, -3, 4);
        }
        new GameObject("Main").AddComponent<Main>();
        new GameObject("Camera").AddComponent<CameraMove>().transform.position = new Vector3(0, 1, 0);
        new GameObject("Functions1").AddComponent<Functions1>();
        var title = new GameObject("Title");
        title.AddComponent<TextMesh>();
        title.AddComponent<MeshFilter>().mesh = new Mesh();
        title.AddComponent<InvertMesh>();
    }

    static void AddContainer(string name, CharacterContainer.CharacterType type, Vector3 position)
    {
        var container = new GameObject(name) { tag = "CharacterContainer" };
        container.transform.position = position;
        container.AddComponent<CharacterContainer>().characterType = type;
        // Neither container gets a Rigidbody, so Engine.SendTriggers never sends a trigger for the
        // two containers meeting each other.
        container.AddComponent<SphereCollider>().radius = 1;
    }

    static void AddController(string name, ControllerManager.ControllerType type, Vector3 position)
    {
        var controller = new GameObject(name);
        controller.transform.position = position;
        controller.AddComponent<SteamVR_TrackedController>();
        controller.AddComponent<ControllerManager>().type = type;
    }
}
