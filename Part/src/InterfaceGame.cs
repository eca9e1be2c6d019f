/*
 * Game heads-up display built on Interface: a score at the top-right, a hidden "Pause" label at
 * the top-left, and a message that slides across the screen. Each label has a translucent black
 * shadow label as its child, placed at a small offset. Positions come from
 * InterfaceCamera.worldSpace. UpdateState, which the base class runs after a screen resize, moves
 * the score back to its corner.
 */
using UnityEngine;

public class InterfaceGame : Interface {

    private Label points;
    private Label pointsShadow;

    private Label message;
    private Label messageShadow;

    private Label pauseMessage;
    private Label pauseMessageShadow;

    private Sprite shade;

    private float messageAnimation = 0.0f;

    private bool isPaused;

    void Awake() {
        gameObject.layer = 8;
        
        // The score sits 0.2 units in from the right edge at the top.
        points = Label.Create(transform, new Vector3(InterfaceCamera.worldSpace.x - 0.2f, InterfaceCamera.worldSpace.y, -6.0f), " ", 0.22f);
        points.SetAnchor(TextAnchor.UpperRight);
        points.SetColor(Color.white);
        // The shadow is a child of its label, so it moves with it, and its offset is local.
        pointsShadow = Label.Create(points.transform, new Vector3(0.05f, -0.05f, 0.1f), " ", 0.22f);
        pointsShadow.SetAnchor(TextAnchor.UpperRight);
        pointsShadow.SetColor(new Color(0, 0, 0, 0.2f));

        pauseMessage = Label.Create(transform, new Vector3(-InterfaceCamera.worldSpace.x + 0.2f, InterfaceCamera.worldSpace.y, -6.0f), "Pause", 0.22f);
        pauseMessage.SetAnchor(TextAnchor.UpperLeft);
        pauseMessage.SetColor(Color.white);
        pauseMessageShadow = Label.Create(pauseMessage.transform, new Vector3(0.05f, -0.05f, 0.1f), "Pause", 0.22f);
        pauseMessageShadow.SetAnchor(TextAnchor.UpperLeft);
        pauseMessageShadow.SetColor(new Color(0, 0, 0, 0.2f));
        pauseMessage.visible = false;
        pauseMessageShadow.visible = false;

        // The message starts parked at x = -40, off to the left.
        message = Label.Create(transform, new Vector3(-40.0f, 0, -6.0f), "mess", 0.22f);
        message.SetColor(Color.white);
        messageShadow = Label.Create(message.transform, new Vector3(0.05f, -0.05f, 0.1f), " ", 0.22f);
        messageShadow.SetColor(new Color(0, 0, 0, 0.2f));
    }
    
    public void SetPoints(int pts) {
        // A negative score blanks both labels with a space.
        if (pts < 0) {
            points.SetText(" ");
            pointsShadow.SetText(" ");
        }else {
            points.SetText(pts.ToString());
            pointsShadow.SetText(pts.ToString());
        }
    }

    public void ShowMessage(string mess) {
        // A message sent while another is animating is dropped, not queued.
        if (messageAnimation > 0) {
            return;
        }
        message.SetText(mess);
        messageShadow.SetText(mess);
        messageAnimation = 4.0f;
    }

    public override void UpdateState() {
        points.transform.localPosition = new Vector3(InterfaceCamera.worldSpace.x - 0.2f, InterfaceCamera.worldSpace.y, -6.0f);
    }

    public void SetPause(bool pause) {
        isPaused = pause;
        pauseMessage.visible = isPaused;
        pauseMessageShadow.visible = isPaused;
    }

    protected override void Update() {
        base.Update();
        // The value falls from 4 to 0 at 3 per second, about 1.33 s. Above 3 the message slides in
        // from -2*worldSpace.x. Between 3 and 1 it stays near the center, where the slide left it.
        // Below 1 it slides out to the right. With worldSpace.x = 10.24, at 3.5 the offset is -0.5
        // and x = -0.25 * 20.48 = -5.12.
        if (messageAnimation > 0) {
            messageAnimation -= Time.deltaTime * 3.0f;
            if (messageAnimation > 3.0f) {
                float offset = 3.0f - messageAnimation;
                message.transform.localPosition = new Vector3(-offset * offset * InterfaceCamera.worldSpace.x * 2, 0.0f, -6.0f);
            }else if (messageAnimation < 1.0f) {
                float offset = 1.0f - messageAnimation;
                message.transform.localPosition = new Vector3(offset * offset * InterfaceCamera.worldSpace.x * 2, 0, -6.0f);
            }
            // Once finished, the message returns to its parked spot.
            if (messageAnimation <= 0.0f) {
                messageAnimation = 0.0f;
                message.transform.localPosition = new Vector3(-40.0f, 0, -6.0f);
            }
        }
    }
}
