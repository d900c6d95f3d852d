// Stand-in for the SteamVR plugin and OpenVR: no headset or controller is here. A controller raises its
// trigger events when the host reports the trigger; the rest keeps what is set and nothing more.
using UnityEngine;
using Valve.VR;

public struct ClickedEventArgs
{
}

public delegate void ClickedEventHandler(object sender, ClickedEventArgs e);

public class SteamVR_TrackedController : MonoBehaviour
{
    public event ClickedEventHandler TriggerClicked;
    public event ClickedEventHandler TriggerUnclicked;

    /// <summary>
    /// The host reports the trigger pressed or released.
    /// </summary>
    public void SetTrigger(bool pressed)
    {
        (pressed ? TriggerClicked : TriggerUnclicked)?.Invoke(this, new ClickedEventArgs());
    }
}

public class SteamVR_Render
{
    public static SteamVR_Render instance { get; } = new SteamVR_Render();

    public ETrackingUniverseOrigin trackingSpace = ETrackingUniverseOrigin.TrackingUniverseStanding;
}

namespace Valve.VR
{
    public enum ETrackingUniverseOrigin
    {
        TrackingUniverseSeated, TrackingUniverseStanding
    }

    public static class OpenVR
    {
        public static CVRSystem System { get; } = new CVRSystem();
    }

    public class CVRSystem
    {
        /// <summary>
        /// How many times the seated zero pose was reset.
        /// </summary>
        public int seatedZeroPoseResets;

        public void ResetSeatedZeroPose() { seatedZeroPoseResets++; }
    }
}
