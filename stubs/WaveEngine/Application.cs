// Stands in for WaveEngine's desktop adapter: no window and no drawing. Run() plays 16 ms frames in
// the terminal, each character read pressing its key for one frame, and prints the scene at the end.
namespace WaveEngine.Common
{
    public interface IAdapter
    {
    }
}

namespace WaveEngine.Adapter
{
    using System;
    using System.Globalization;
    using System.Threading;
    using WaveEngine.Common;
    using WaveEngine.Common.Input;
    using WaveEngine.Components.UI;
    using WaveEngine.Framework;
    using WaveEngine.Framework.Graphics;
    using WaveEngine.Framework.Services;

    public abstract class Application : IDisposable
    {
        private static readonly TimeSpan FrameTime = TimeSpan.FromMilliseconds(16);

        public string WindowTitle { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public IAdapter Adapter { get; } = new TerminalAdapter();

        public abstract void Initialize();

        public abstract void Update(TimeSpan elapsedTime);

        public abstract void Draw(TimeSpan elapsedTime);

        /// <summary>
        /// Ends on Esc or at the end of input. A terminal is polled and frames keep their pace;
        /// piped input runs one frame per character at once.
        /// </summary>
        public void Run()
        {
            Console.WriteLine($"Window \"{this.WindowTitle}\" {this.Width}x{this.Height}");
            this.Initialize();

            var terminal = !Console.IsInputRedirected;
            while (true)
            {
                var key = terminal ? (Console.KeyAvailable ? Console.ReadKey(true).KeyChar : 0) : Console.In.Read();
                if (key == -1 || key == 27)
                {
                    break;
                }

                var keyboard = WaveServices.Input.KeyboardState;
                var pressed = char.ToUpperInvariant((char)key);
                keyboard.Q = pressed == 'Q' ? ButtonState.Pressed : ButtonState.Release;
                keyboard.E = pressed == 'E' ? ButtonState.Pressed : ButtonState.Release;
                keyboard.A = pressed == 'A' ? ButtonState.Pressed : ButtonState.Release;
                keyboard.D = pressed == 'D' ? ButtonState.Pressed : ButtonState.Release;
                keyboard.S = pressed == 'S' ? ButtonState.Pressed : ButtonState.Release;

                this.Update(FrameTime);
                this.Draw(FrameTime);
                if (terminal)
                {
                    Thread.Sleep(FrameTime);
                }
            }

            foreach (var scene in WaveServices.ScreenLayers.Scenes)
            {
                scene.EntityManager.Entities.ForEach(entity => Print(entity, string.Empty));
            }
        }

        public void Dispose()
        {
        }

        private static void Print(Entity entity, string indent)
        {
            var line = indent + entity.Name;
            var transform = entity.FindComponent<Transform2D>();
            if (transform != null)
            {
                line += string.Format(CultureInfo.InvariantCulture, " X={0:0.##} Y={1:0.##} Opacity={2:0.##}", transform.X, transform.Y, transform.Opacity);
            }

            var text = entity.FindComponent<TextControl>();
            if (text != null)
            {
                line += $" Text=\"{text.Text}\"";
            }

            Console.WriteLine(line);
            entity.Children.ForEach(child => Print(child, indent + "  "));
        }

        private class TerminalAdapter : IAdapter
        {
        }
    }
}
