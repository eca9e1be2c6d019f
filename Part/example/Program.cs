/*
 * Builds in code the scene a Unity player would load, with the camera, control, sounds, game
 * interface, a points and a pause button, two segments and a rotator. It then plays one frame per
 * line of standard input. Each line's words set the static Input, Screen and frame time before
 * Host.Frame runs. After each frame it prints the active touches, the three labels and the
 * rotator's heading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the host's part for the scripts: builds what a Unity scene would hold, then plays one frame
/// per line of input and prints what the frame left.
/// </summary>
static class Program {
    static void Main(string[] args) {
        // Invariant culture makes float.Parse and the printed numbers use a dot on every machine,
        // so "0.5" reads the same in any locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length > 0) {
            // The optional first argument names a RuntimePlatform such as "Android"; an unknown
            // name makes Enum.Parse throw.
            Application.platform = Enum.Parse<RuntimePlatform>(args[0]);
        }

        GameObject cameraObject = new GameObject("Camera");
        // The camera sits 10 units back along -Z, so rays cast along +Z from it reach objects at z
        // 0.
        cameraObject.transform.localPosition = new Vector3(0, 0, -10);
        cameraObject.AddComponent<InterfaceCamera>();
        new GameObject("Control").AddComponent<Control>();
        new GameObject("Sounds").AddComponent<SoundEffects>();
        InterfaceGame game = Interface.Create<InterfaceGame>();

        // The points button lies at the screen's centre, the pause button 3 units to its right.
        int score = 0;
        // The lambda shares score with Main, so two presses show 200.
        ButtonCollider.AddToObject(new GameObject("Points"), 1.0f, () => {
            score += 100;
            game.SetPoints(score);
            game.ShowMessage("+100");
            SoundEffects.addPoints.Play(SoundEffects.BUTTON_VOLUME);
        });
        bool paused = false;
        GameObject pauseButton = new GameObject("Pause");
        pauseButton.transform.localPosition = new Vector3(3, 0, 0);
        ButtonCollider.AddToObject(pauseButton, 1.0f, () => {
            paused = !paused;
            game.SetPause(paused);
            SoundEffects.pause.Play(SoundEffects.BUTTON_VOLUME);
        });
        Component[] segments = { new GameObject("HorisontalSegment").AddComponent<HorisontalSegment>(), new GameObject("VerticalSegment").AddComponent<VerticalSegment>() };
        Rotator rotator = new GameObject("Rotator").AddComponent<Rotator>();

        // Unity starts the scene with a frame of its own, in which the segments build their meshes.
        Host.Frame(0);
        foreach (Component segment in segments) {
            // Three indices make one triangle, so 12 indices print 4 triangles.
            Mesh mesh = segment.GetComponent<MeshFilter>().mesh;
            Console.WriteLine($"{segment.gameObject.name}: {mesh.vertices.Length} vertices, {mesh.triangles.Length / 3} triangles, material {segment.GetComponent<MeshRenderer>().material.name}");
        }

        // Created in this order: score, pause and message, each followed by its shadow.
        Label[] labels = UnityEngine.Object.FindObjectsOfType<Label>();
        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            List<Touch> touches = new List<Touch>();
            // Each line plays 1/60 s unless it gives "dt".
            float deltaTime = 1.0f / 60;
            // Held state is cleared on every line, so the mouse or Control key is held only on
            // lines that name it; a line without "mouse" after one with it releases the button.
            Input.leftButtonHeld = false;
            Input.keysHeld.Clear();
            // Arguments are consumed with words[++i], so a missing one throws, and words not
            // matched here are ignored.
            for (int i = 0; i < words.Length; i++) {
                switch (words[i]) {
                    case "mouse":
                        Input.leftButtonHeld = true;
                        // For example, "mouse 640 400" holds the button at pixel (640, 400).
                        Input.mousePosition = new Vector3(float.Parse(words[++i]), float.Parse(words[++i]), 0);
                        break;
                    case "touch":
                        // For example, "touch 0 began 640 400"; the phase is matched ignoring
                        // case.
                        touches.Add(new Touch { fingerId = int.Parse(words[++i]), phase = Enum.Parse<TouchPhase>(words[++i], true), position = new Vector2(float.Parse(words[++i]), float.Parse(words[++i])) });
                        break;
                    case "ctrl":
                        Input.keysHeld.Add(KeyCode.LeftControl);
                        break;
                    case "screen":
                        Screen.width = int.Parse(words[++i]);
                        Screen.height = int.Parse(words[++i]);
                        break;
                    case "dt":
                        deltaTime = float.Parse(words[++i]);
                        break;
                }
            }
            // Touches are replaced on each line, so a line without "touch" has none.
            Input.touches = touches.ToArray();
            Host.Frame(deltaTime);

            IEnumerable<string> active = Control.activeTouches.Take(Control.activeTouchCount).Select(touch => $"{touch.id} {touch.state} {Show(touch.position)}");
            // Turns the forward axis by the rotator; Atan2(x, z) gives degrees from +Z toward +X,
            // and adding 360 before the modulo maps -90 to 270.
            Vector3 heading = rotator.transform.localRotation * new Vector3(0, 0, 1);
            // Indices 0, 2 and 4 pick the score, pause and message labels and skip their shadows.
            Console.WriteLine($"touches [{string.Join(", ", active)}] score {Show(labels[0])} pause {Show(labels[2])} message {Show(labels[4])} rotator {(Math.Atan2(heading.x, heading.z) * 180 / Math.PI + 360) % 360:0.#}");
        }
    }

    static string Show(Vector3 position) {
        // "0.##" prints at most two decimals and drops trailing zeros, so 2.0 shows as "2".
        return $"({position.x:0.##}, {position.y:0.##})";
    }

    static string Show(Label label) {
        return $"'{label.GetComponent<TextMesh>().text}' {(label.visible ? "shown" : "hidden")} at {Show(label.transform.position)}";
    }
}
