/*
 * Turns touches into a fixed table of TouchInfo slots in world coordinates centered on the screen,
 * or uses the mouse and Left Ctrl when touch input is off or no finger is down. Each Update first
 * frees slots that ended the previous frame. It then maps this frame's input phases onto AddTouch,
 * UpdateTouch and EndTouch, matched by finger id, and finally gathers up to four occupied slots
 * into activeTouches. Other code reads these statics, so a slot's End state is visible for exactly
 * one frame.
 */
using UnityEngine;

public class Control : MonoBehaviour {

    /// <summary>
    /// Indexed by slot, not by finger id. A slot whose id is -1 is free.
    /// </summary>
    public static TouchInfo[] touches;

    public static float cameraHeight = 7.68f;

    /// <summary>
    /// Awake reads this to size touches, and every loop uses it as the bound, so it must not change
    /// after Awake.
    /// </summary>
    public static int touchCount = 8;

    public static int activeTouchCount = 0;
    /// <summary>
    /// Refilled each frame with the first four occupied slots in slot order. Entries at or past
    /// activeTouchCount keep data from earlier frames.
    /// </summary>
    public static TouchInfo[] activeTouches = new TouchInfo[4];

    /// <summary>
    /// Set in Awake, true only on Android and iPhone players.
    /// </summary>
    private static bool useTouchControl;

    /// <summary>
    /// Visible half-extents in world units. cameraHeight is the view's half height, so the
    /// height is ±7.68 around the center.
    /// </summary>
    public static Vector2 worldSpace = new Vector2(Screen.width, Screen.height) *(cameraHeight/Screen.height);
    private static float screenSize = Screen.height;
    public static Vector2 mousePosition;

    private static Vector2 screen = new Vector2(Screen.width, Screen.height);

    private static TouchState ctrlState = TouchState.None;

    /// <summary>
    /// Recomputes the screen-based statics that their initializers set, so they use the screen size
    /// at the moment this component wakes, and marks every slot free.
    /// </summary>
    void Awake () {
        screenSize = Screen.height;
        worldSpace = new Vector2(Screen.width, Screen.height) * (cameraHeight/Screen.height);
        screen = new Vector2(Screen.width, Screen.height);
        touches = new TouchInfo[touchCount];

        for (int i = 0; i < touchCount; i++) {
            touches[i].id = -1;
        }
        useTouchControl = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

    /// <summary>
    /// Stops at four because activeTouches has four entries.
    /// </summary>
    private void FindActiveTouches() {
        activeTouchCount = 0;
        for (int i = 0; i < touchCount; i++) {
            if (touches[i].id >= 0) {
                activeTouches[activeTouchCount] = touches[i];
                activeTouchCount++;
                if (activeTouchCount >= 4) {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Turns pixels into world units centered on the screen: pixel 0 maps to -worldSpace and
    /// Screen.height maps to +cameraHeight.
    /// </summary>
    private Vector2 FindCoords(Vector2 touchPosition) {
        // On a 1024x768 screen the scale is 15.36/768 = 0.02 units per pixel and worldSpace is
        // (10.24, 7.68), so the center pixel (512, 384) maps to (0, 0).
        return cameraHeight * 2.0f/(screenSize) * touchPosition - worldSpace;
    }

    /// <summary>
    /// Frees slots that reached End last frame, so each End is seen for one frame before the slot
    /// is reused.
    /// </summary>
    private void ClearTouches() {
        for (int i = 0; i < touchCount; i++) {
            if (touches[i].state == TouchState.End) {
                touches[i].id = -1;
                touches[i].state = TouchState.None;
            }
        }
    }

    /// <summary>
    /// Takes the first free slot. If all slots are busy the touch is dropped, and later updates for
    /// its id find nothing. Setting previosPosition equal to position means the first frame shows
    /// no motion.
    /// </summary>
    private void AddTouch(int id, Vector2 position) {
        for (int i = 0; i < touchCount; i++) {
            if (touches[i].id == -1) {
                touches[i].id = id;
                touches[i].state = TouchState.Begin;
                touches[i].position = FindCoords(position);
                touches[i].previosPosition = FindCoords(position);
                break;
            }
        }
    }

    /// <summary>
    /// An id with no slot is ignored. The old position moves to previosPosition, so readers get one
    /// frame of motion.
    /// </summary>
    private void UpdateTouch(int id, Vector2 position) {
        for (int i = 0; i < touchCount; i++) {
            if (touches[i].id == id) {
                touches[i].state = TouchState.Touch;
                touches[i].previosPosition = touches[i].position;
                touches[i].position = FindCoords(position);
                break;
            }
                                  
        }
    }

    private void EndTouch(int id, Vector2 position) {
        for (int i = 0; i < touchCount; i++) {
            if (touches[i].id == id) {
                touches[i].state = TouchState.End;
                touches[i].previosPosition = touches[i].position;
                touches[i].position = FindCoords(position);
                break;
            }
        }
    }

    void Start () {
	}
	
	void Update () {
        ClearTouches();
        // On a touch platform with no fingers down, the mouse branch below runs instead.
        if (useTouchControl && Input.touchCount > 0) {
            for (int i = 0; i < Input.touchCount; i++) {
                switch(Input.touches[i].phase) {
                    case TouchPhase.Began:
                        AddTouch(Input.touches[i].fingerId, Input.touches[i].position);
                        break;

                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        UpdateTouch(Input.touches[i].fingerId, Input.touches[i].position);
                        break;

                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        EndTouch(Input.touches[i].fingerId, Input.touches[i].position);
                        break;
                }
            }
        }else {
            // The mouse acts as finger id 0.
            if (Input.GetMouseButtonDown(0)) {
                AddTouch(0, Input.mousePosition);
            }else if(Input.GetMouseButtonUp(0)) {
                EndTouch(0, Input.mousePosition);
            }else if(Input.GetMouseButton(0)) {
                UpdateTouch(0, Input.mousePosition);
            }
            // Holding Left Ctrl simulates a second touch (id 1) at the screen center.
            if (Input.GetKey(KeyCode.LeftControl)) {
                // ctrlState steps None, Begin, Touch, End and then back to None on the first frame
                // after release. A press starting on that frame is ignored until the key is let
                // go. screen * 0.5 is the center pixel, which FindCoords maps to (0, 0).
                if (ctrlState == TouchState.Touch || ctrlState == TouchState.Begin) {
                    ctrlState = TouchState.Touch;
                    UpdateTouch(1, screen * 0.5f);
                }else if (ctrlState == TouchState.None) {
                    ctrlState = TouchState.Begin;
                    AddTouch(1, screen * 0.5f);
                }
            }else {
                if (ctrlState == TouchState.Touch || ctrlState == TouchState.Begin) {
                    ctrlState = TouchState.End;
                    EndTouch(1, screen * 0.5f);
                }else if (ctrlState == TouchState.End) {
                    ctrlState = TouchState.None;
                }
            }
        }

        // Runs last, so activeTouches reflects this frame's input.
        FindActiveTouches();
	}
}
