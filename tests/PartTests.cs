using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Unity scripts as the example joins them, on the stand-in's frames. The interface camera
    /// sees 7.68 units above and below the centre of a 1280 by 800 screen.
    /// </summary>
    public class PartTests
    {
        private int fired;

        /// <summary>
        /// Host, Input and Interface are static and outlive a test, so all are reset here before
        /// the camera is made; Host.Frame(0) runs one frame with no elapsed time before the screen
        /// size is set.
        /// </summary>
        public PartTests()
        {
            Host.Clear();
            Input.touches = new Touch[0];
            Input.leftButtonHeld = false;
            Input.keysHeld.Clear();
            Host.Frame(0);
            Screen.width = 1280;
            Screen.height = 800;
            // A desktop platform, on which Control reads the mouse and Ctrl; the slot test
            // switches to Android to use touches.
            Application.platform = RuntimePlatform.LinuxPlayer;
            Interface.currentInterface = null;
            var cameraObject = new GameObject("Camera");
            cameraObject.transform.localPosition = new Vector3(0, 0, -10);
            cameraObject.AddComponent<InterfaceCamera>();
        }

        private static void Frame(params Touch[] touches)
        {
            Input.touches = touches;
            Host.Frame(1.0f / 60);
        }

        private static Touch Tap(int finger, TouchPhase phase, float x, float y) => new Touch { fingerId = finger, phase = phase, position = new Vector2(x, y) };

        [Fact]
        public void ButtonFiresOnATapThatBeganOnItAndOnAMouseRelease()
        {
            // The button is at the origin, which is the screen centre (640, 400); the end at (650,
            // 410) is 10 × 0.0192 = 0.192 units off on each axis and still counts as on it.
            ButtonCollider.AddToObject(new GameObject("Button"), 1.0f, () => this.fired++);
            Frame(Tap(0, TouchPhase.Began, 640, 400));
            Frame(Tap(0, TouchPhase.Ended, 650, 410));
            Assert.Equal(1, this.fired);

            // Neither pair fires: one tap began off the button, and the other begin and end come
            // from different fingers.
            Frame(Tap(0, TouchPhase.Began, 100, 100));
            Frame(Tap(0, TouchPhase.Ended, 640, 400));
            Frame(Tap(1, TouchPhase.Began, 640, 400));
            Frame(Tap(2, TouchPhase.Ended, 640, 400));
            Assert.Equal(1, this.fired);

            // A mouse press and release at the centre fires once more.
            Input.leftButtonHeld = true;
            Input.mousePosition = new Vector3(640, 400, 0);
            Frame();
            Input.leftButtonHeld = false;
            Frame();
            Assert.Equal(2, this.fired);

            // On a touch device the mouse is simulated from the tap, which still fires once.
            Input.leftButtonHeld = true;
            Frame(Tap(0, TouchPhase.Began, 640, 400));
            Input.leftButtonHeld = false;
            Frame(Tap(0, TouchPhase.Ended, 640, 400));
            Assert.Equal(3, this.fired);
        }

        [Fact]
        public void ControlGivesTheMouseAsTouch0AndCtrlAsTouch1()
        {
            new GameObject("Control").AddComponent<Control>();
            Input.leftButtonHeld = true;
            // 704 is 64 px right of centre, so 64 × 0.0192 = 1.2288 units; the next position, 500,
            // is 100 px up, which is 1.92 units.
            Input.mousePosition = new Vector3(704, 400, 0);
            Frame();
            Assert.Equal((0, TouchState.Begin, 1.2288f, 0f), Active(0));
            Input.mousePosition = new Vector3(640, 500, 0);
            Frame();
            Assert.Equal((0, TouchState.Touch, 0f, 1.92f), Active(0));
            Input.leftButtonHeld = false;
            // Releasing the mouse while holding Ctrl in the same frame gives touch 0 End at its
            // last position and touch 1 Begin at the origin, both active.
            Input.keysHeld.Add(KeyCode.LeftControl);
            Frame();
            Assert.Equal((0, TouchState.End, 0f, 1.92f), Active(0));
            Assert.Equal((1, TouchState.Begin, 0f, 0f), Active(1));
            // One frame later the ended touch 0 is gone and touch 1 is the only active touch, now
            // in Touch state.
            Frame();
            Assert.Equal(new[] { (1, TouchState.Touch, 0f, 0f) }, Enumerable.Range(0, Control.activeTouchCount).Select(Active));
            Input.keysHeld.Clear();
            // Touch 1 ends on the frame Ctrl is released and is gone the frame after.
            Frame();
            Assert.Equal((1, TouchState.End, 0f, 0f), Active(0));
            Frame();
            Assert.Equal(0, Control.activeTouchCount);

            // Ctrl let go the frame after it was pressed ends touch 1 too.
            Input.keysHeld.Add(KeyCode.LeftControl);
            Frame();
            Input.keysHeld.Clear();
            Frame();
            Assert.Equal((1, TouchState.End, 0f, 0f), Active(0));
        }

        [Fact]
        public void ControlFillsAtMost8SlotsReports4AndFreesAnEndedSlotNextFrame()
        {
            Application.platform = RuntimePlatform.Android;
            new GameObject("Control").AddComponent<Control>();
            // Ten fingers begin together: only fingers 0 to 7 get slots, and only 4 count as
            // active.
            Frame(Enumerable.Range(0, 10).Select(finger => Tap(finger, TouchPhase.Began, 640, 400)).ToArray());
            Assert.Equal(Enumerable.Range(0, 8), Control.touches.Select(touch => touch.id));
            Assert.Equal(4, Control.activeTouchCount);
            // Ending finger 2 marks slot 2 End for that frame; on the next frame the slot is free
            // again and the new finger 9 takes it.
            Frame(Tap(2, TouchPhase.Ended, 640, 400));
            Assert.Equal(TouchState.End, Control.touches[2].state);
            Frame(Tap(9, TouchPhase.Began, 640, 400));
            Assert.Equal(9, Control.touches[2].id);
        }

        private static (int, TouchState, float, float) Active(int index)
        {
            var touch = Control.activeTouches[index];
            // Positions are rounded to 4 places, so float error doesn't break the tuple
            // comparison.
            return (touch.id, touch.state, MathF.Round(touch.position.x, 4), MathF.Round(touch.position.y, 4));
        }

        [Fact]
        public void InterfaceCreateKeepsOneOfTheSameTypeAndReplacesAnother()
        {
            // Creating the same type again returns the same object; creating another type makes it
            // currentInterface and leaves no InterfaceGame and no Label to be found.
            var game = Interface.Create<InterfaceGame>();
            Assert.Same(game, Interface.Create<InterfaceGame>());
            var other = Interface.Create<OtherInterface>();
            Assert.Same(other, Interface.currentInterface);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<InterfaceGame>());
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Label>());
        }

        private class OtherInterface : Interface
        {
        }

        [Fact]
        public void InterfaceGameMovesTheScoreOnAResizeAndSlidesMessages()
        {
            var game = Interface.Create<InterfaceGame>();
            // The indexes rely on the order in which FindObjectsOfType returns the labels.
            var labels = UnityEngine.Object.FindObjectsOfType<Label>();
            var (points, pause, message) = (labels[0], labels[2], labels[4]);
            // -1 leaves a single space on the points label; 300 shows as text on labels[1].
            game.SetPoints(-1);
            Assert.Equal(" ", points.GetComponent<TextMesh>().text);
            game.SetPoints(300);
            Assert.Equal("300", labels[1].GetComponent<TextMesh>().text);
            game.SetPause(true);
            Assert.True(pause.visible && labels[3].visible);

            // At 1600 px wide the right edge is 800 × 0.0192 = 15.36 units from centre, 0.2 beyond
            // where the points label lands after one frame.
            Screen.width = 1600;
            Frame();
            Assert.Equal(15.16f, points.transform.position.x, 0.001f);

            // The message is at -7.68 after 1/6 s, at 7.68 one second later and parked at -40
            // after another; one shown during the slide keeps the old text, one shown after it
            // sets the text at once.
            game.ShowMessage("first");
            Host.Frame(1.0f / 6);
            Assert.Equal(-7.68f, message.transform.position.x, 0.001f);
            game.ShowMessage("second");
            Assert.Equal("first", message.GetComponent<TextMesh>().text);
            Host.Frame(1);
            Assert.Equal(7.68f, message.transform.position.x, 0.001f);
            Host.Frame(1);
            Assert.Equal(-40, message.transform.position.x);
            game.ShowMessage("third");
            Assert.Equal("third", message.GetComponent<TextMesh>().text);
        }

        [Fact]
        public void SegmentsBuildArcMeshesWithTheirOwnNormals()
        {
            var horisontal = new GameObject().AddComponent<HorisontalSegment>();
            var vertical = new GameObject().AddComponent<VerticalSegment>();
            Frame();
            foreach (Component segment in new Component[] { horisontal, vertical })
            {
                var mesh = segment.GetComponent<MeshFilter>().mesh;
                Assert.Equal("Brick", segment.GetComponent<MeshRenderer>().material.name);
                // 24 vertices and 252 indices, so 84 triangles.
                Assert.Equal(24, mesh.vertices.Length);
                Assert.Equal(252, mesh.triangles.Length);
                Assert.Equal(new[] { 0, 1, 3, 0, 3, 2, 20, 23, 21, 20, 22, 23 }, mesh.triangles.Skip(60).Take(12));
                // Vertex 0 is 5 units out at 22.5° to one side (5 × sin ≈ 1.913, 5 × cos ≈ 4.619)
                // and 0.1 down; vertex 23 is 4 units out at 22.5° to the other side (1.531, 3.696)
                // and 0.1 up.
                Assert.Equal(new[] { -1.913f, -0.1f, 4.619f }, Round(mesh.vertices[0]));
                Assert.Equal(new[] { 1.531f, 0.1f, 3.696f }, Round(mesh.vertices[23]));
            }

            Assert.Equal(new[] { 0f, 1f, 0f }, Round(horisontal.GetComponent<MeshFilter>().mesh.normals[1]));
            // The unit vector 22.5° off -z: sin 22.5° ≈ 0.383, cos ≈ 0.924.
            Assert.Equal(new[] { 0.383f, 0f, -0.924f }, Round(vertical.GetComponent<MeshFilter>().mesh.normals[2]));
        }

        /// <summary>
        /// Rounds to 3 places; adding 0f turns a rounded -0 into +0.
        /// </summary>
        private static float[] Round(Vector3 v) => new[] { v.x, v.y, v.z }.Select(f => MathF.Round(f, 3) + 0f).ToArray();

        [Fact]
        public void RotatorTurnsBySpeedTimesFrameTime()
        {
            var rotator = new GameObject().AddComponent<Rotator>();
            Frame();
            // Forward (0,0,1) is turned by the rotation, and the change in its heading about y
            // measures the turn.
            var before = rotator.transform.localRotation * new Vector3(0, 0, 1);
            Host.Frame(0.5f);
            var after = rotator.transform.localRotation * new Vector3(0, 0, 1);
            var turned = (MathF.Atan2(after.x, after.z) - MathF.Atan2(before.x, before.z)) * 180 / MathF.PI;
            // 10° in a 0.5 s frame is 20° per second; adding 360 and taking the remainder maps the
            // Atan2 difference into 0 to 360.
            Assert.Equal(10f, (turned + 360) % 360, 0.01f);
        }

        [Fact]
        public void SoundEffectsPlaysItsClips()
        {
            new GameObject().AddComponent<SoundEffects>();
            Frame();
            var (output, standardOutput) = (new StringWriter(), Console.Out);
            Console.SetOut(output);
            SoundEffects.pause.Play(SoundEffects.BUTTON_VOLUME);
            SoundEffects.drop.PlayThread(0.5f);
            // No line is expected from switchBlocks.Play after lose's audio source is disabled.
            SoundEffects.lose.audioSource.enabled = false;
            SoundEffects.switchBlocks.Play();
            Console.SetOut(standardOutput);
            // BUTTON_VOLUME shows as 0.4; drop plays the clip named boom at the 0.5 given to
            // PlayThread.
            Assert.Equal("sound pause at volume 0.4\nsound boom at volume 0.5\n", output.ToString());
        }
    }
}
