// Stands in for WaveEngine's common types: plain values, no rendering.
namespace WaveEngine.Common.Input
{
    public enum ButtonState
    {
        Release,
        Pressed,
    }

    public class KeyboardState
    {
        public ButtonState Q { get; set; }

        public ButtonState E { get; set; }

        public ButtonState A { get; set; }

        public ButtonState D { get; set; }

        public ButtonState S { get; set; }
    }
}

namespace WaveEngine.Common.Graphics
{
    /// <summary>
    /// No alpha channel here, whereas the engine's Color also carries A.
    /// </summary>
    public struct Color
    {
        public Color(byte r, byte g, byte b)
        {
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public static Color White => new Color(255, 255, 255);

        public static Color Cyan => new Color(0, 255, 255);

        public static Color Yellow => new Color(255, 255, 0);

        public static Color Purple => new Color(128, 0, 128);

        public static Color Green => new Color(0, 128, 0);

        public static Color Red => new Color(255, 0, 0);

        public static Color Blue => new Color(0, 0, 255);

        public static Color Orange => new Color(255, 165, 0);
    }
}

namespace WaveEngine.Common.Math
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public static Vector3 Zero => new Vector3(0, 0, 0);
    }
}
