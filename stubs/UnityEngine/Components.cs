// Stands in for Unity's built-in components and assets: they hold their data and render and sound
// nothing; an AudioSource prints what it plays.
namespace UnityEngine
{
    using System;
    using System.IO;

    public enum TextAnchor
    {
        UpperLeft,
        UpperRight,
    }

    /// <summary>
    /// Orthographic only, looking along +Z.
    /// </summary>
    public class Camera : Component
    {
        public bool orthographic;
        public float orthographicSize = 5;

        public Ray ScreenPointToRay(Vector3 position)
        {
            var halfWidth = orthographicSize * Screen.width / Screen.height;
            var offset = new Vector3((position.x / Screen.width * 2 - 1) * halfWidth, (position.y / Screen.height * 2 - 1) * orthographicSize, 0);
            // The ray always points along +Z from the camera's own depth, ignoring its rotation,
            // whereas Unity's follows the camera's facing and starts on its near plane.
            return new Ray(transform.position + offset, new Vector3(0, 0, 1));
        }
    }

    /// <summary>
    /// A box of size around its object's position.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            var offset = ray.origin - transform.position;
            float[] start = { offset.x, offset.y, offset.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] half = { size.x / 2, size.y / 2, size.z / 2 };
            float near = 0, far = maxDistance;
            for (var i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    far = Math.Abs(start[i]) > half[i] ? -1 : far;
                    continue;
                }

                var enter = (-half[i] - start[i]) / direction[i];
                var leave = (half[i] - start[i]) / direction[i];
                near = Math.Max(near, Math.Min(enter, leave));
                far = Math.Min(far, Math.Max(enter, leave));
            }

            // The hit stays empty, where Unity fills in point and distance; the box also ignores
            // rotation and scale.
            hitInfo = new RaycastHit();
            return near <= far;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector3[] normals;
        public Vector2[] uv;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text;
        public TextAnchor anchor;
        public Color color = Color.white;
        public float characterSize = 1;
    }

    public class Material : Object
    {
        public Material(Material source)
        {
            // Only the name is copied, where Unity's copy also takes the source's shader and
            // properties.
            name = source.name;
        }

        internal Material(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool enabled = true;

        public void Play()
        {
            Console.WriteLine($"sound {clip?.name} at volume {volume}");
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine($"sound {clip?.name} at volume {volume * volumeScale}");
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds the file under Resources/ in the program's folder: a clip for .wav, a material for
        /// .mat, and null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".wav"))
            {
                return new AudioClip { name = Path.GetFileName(path) };
            }

            return File.Exists(file + ".mat") ? new Material(Path.GetFileName(path)) : null;
        }
    }
}
