/*
 * Makes an object a tappable button: a cube BoxCollider of side size is hit-tested each frame with
 * rays from InterfaceCamera's camera, and action runs when a press is released over it.
 * AddToObject sets size and action right after attaching the component and before Start builds the
 * collider, so the box gets that size.
 */
using UnityEngine;

public class ButtonCollider : MonoBehaviour {
    public delegate void Action();
    private const float SCREEN_RAY_LENGTH = 20.0f;

    private Action action;
    private BoxCollider buttonCollider;

    public float size = 1.0f;

    /// <summary>
    /// Finger whose press began on the button, or -1 when none.
    /// </summary>
    private int touchId = -1;

    public static ButtonCollider AddToObject(GameObject buttonObject, float size = 1.0f, Action action = null) {
        ButtonCollider buttonCollider = buttonObject.AddComponent<ButtonCollider>();
        buttonCollider.size = size;
        buttonCollider.action = action;
        return buttonCollider;
    }
	void Start () {
        buttonCollider = GetComponent<BoxCollider>();
        if (buttonCollider == null) {
            buttonCollider = gameObject.AddComponent<BoxCollider>();
        }
        // Sets all three sides, even on a BoxCollider that was already there.
        buttonCollider.size = Vector3.one * size;
	}

    void Update () {
        RaycastHit hit;
        for (int i = 0; i < Input.touches.Length; i++) {
            // A touch beginning over the button claims it, and the scan stops at the first claim.
            if (Input.touches[i].phase == TouchPhase.Began && buttonCollider.Raycast(InterfaceCamera.instance.camera.ScreenPointToRay(Input.touches[i].position), out hit, SCREEN_RAY_LENGTH)) {
                touchId = Input.touches[i].fingerId;
                break;
            }else  if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled) {
                // Only an end over the button counts. The action also needs the same finger, and
                // touchId is cleared either way.
                if (buttonCollider.Raycast(InterfaceCamera.instance.camera.ScreenPointToRay(Input.touches[i].position), out hit, SCREEN_RAY_LENGTH)) {
                    if (touchId == Input.touches[i].fingerId) {
                        if (action != null) {
                            action();
                        }
                    }
                    touchId = -1;
                    break;
                }
            }
        }
        RaycastHit hitMouse;
        // A mouse release over the button fires the action, without checking where the press
        // started. While there are touches the mouse is simulated from them, and the loop above
        // has answered them.
        if(Input.touchCount == 0 && Input.GetMouseButtonUp(0) && buttonCollider.Raycast(InterfaceCamera.instance.camera.ScreenPointToRay(Input.mousePosition), out hitMouse, SCREEN_RAY_LENGTH) && action != null) {
            action();
        }
	}
}
