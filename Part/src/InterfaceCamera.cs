using UnityEngine;

/// <summary>
/// The interface's orthographic camera. Its view's half height is Control.cameraHeight, so Control's
/// touch coordinates and the interface agree.
/// </summary>
[RequireComponent (typeof(Camera))]
public class InterfaceCamera : MonoBehaviour {
    public static InterfaceCamera instance;

    /// <summary>
    /// Half width and half height of the view in world units.
    /// </summary>
    public static Vector2 worldSpace;

    void Awake () {
        instance = this;
        camera.orthographic = true;
        camera.orthographicSize = Control.cameraHeight;
        UpdateAspect();
    }

    /// <summary>
    /// Works the view out again from the screen, after a resize.
    /// </summary>
    public static void UpdateAspect() {
        worldSpace = new Vector2(Control.cameraHeight * Screen.width / Screen.height, Control.cameraHeight);
    }
}
