// Stands in for WaveEngine's components: they hold what the scene sets on them and draw nothing.
namespace WaveEngine.Components.Graphics2D
{
    using WaveEngine.Common.Graphics;
    using WaveEngine.Framework;

    public class Sprite : Component
    {
        public Sprite(string texturePath)
        {
            Load(texturePath);
        }

        public Color TintColor { get; set; } = Color.White;
    }

    public class SpriteRenderer : Component
    {
        /// <summary>
        /// The layer is ignored and nothing is drawn, whereas the engine's renderer draws the
        /// sprite.
        /// </summary>
        public SpriteRenderer(string layer)
        {
        }
    }
}

namespace WaveEngine.Components.UI
{
    using WaveEngine.Common.Graphics;
    using WaveEngine.Framework;
    using WaveEngine.Framework.UI;

    public class TextControl : Component
    {
        public TextControl(string fontPath)
        {
            Load(fontPath);
        }

        public string Text { get; set; }

        public Color Foreground { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }
    }

    public class TextControlRenderer : Component
    {
    }
}

namespace WaveEngine.Components.Cameras
{
    using WaveEngine.Common.Math;
    using WaveEngine.Framework;

    public class FixedCamera : Entity
    {
        public FixedCamera(string name, Vector3 position, Vector3 lookAt)
            : base(name)
        {
        }
    }
}
