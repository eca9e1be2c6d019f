// Stands in for WaveEngine's framework: games, scenes and entities as plain objects, no rendering.
namespace WaveEngine.Framework
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using WaveEngine.Common;
    using WaveEngine.Framework.Services;

    public class Game
    {
        public virtual void Initialize(IAdapter adapter)
        {
            WaveServices.Initialize();
        }

        /// <summary>
        /// Empty here, whereas the engine's Game updates its scenes each frame.
        /// </summary>
        public virtual void UpdateFrame(TimeSpan elapsedTime)
        {
        }

        public virtual void DrawFrame(TimeSpan elapsedTime)
        {
            WaveServices.ScreenLayers.Scenes.ForEach(scene => scene.Draw(elapsedTime));
        }
    }

    public abstract class Scene
    {
        public EntityManager EntityManager { get; } = new EntityManager();

        protected internal abstract void CreateScene();

        protected internal virtual void Draw(TimeSpan gameTime)
        {
        }
    }

    public abstract class Component
    {
        /// <summary>
        /// Fails as the engine does when a content file is not in the program's folder.
        /// </summary>
        protected static void Load(string path)
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, path)))
            {
                throw new FileNotFoundException("Content file not found", path);
            }
        }
    }

    public class Entity
    {
        private readonly List<Component> components = new List<Component>();

        public Entity(string name)
        {
            this.Name = name;
        }

        public string Name { get; }

        public bool IsDisposed { get; private set; }

        internal List<Entity> Children { get; } = new List<Entity>();

        public Entity AddComponent(Component component)
        {
            this.components.Add(component);
            return this;
        }

        public T FindComponent<T>() where T : Component
        {
            return this.components.OfType<T>().FirstOrDefault();
        }

        public Entity AddChild(Entity child)
        {
            this.Children.Add(child);
            return this;
        }

        public Entity FindChild(string name)
        {
            return this.Children.Find(child => child.Name == name);
        }

        internal void Dispose()
        {
            this.IsDisposed = true;
            this.Children.ForEach(child => child.Dispose());
        }
    }

    public class EntityManager
    {
        internal List<Entity> Entities { get; } = new List<Entity>();

        public void Add(Entity entity)
        {
            if (this.Find(entity.Name) != null)
            {
                throw new InvalidOperationException($"An entity named {entity.Name} is already in the scene");
            }

            this.Entities.Add(entity);
        }

        public void Remove(string name)
        {
            var entity = this.Find(name);
            if (entity != null)
            {
                this.Entities.Remove(entity);
                entity.Dispose();
            }
        }

        public Entity Find(string name)
        {
            return this.Entities.Find(entity => entity.Name == name);
        }

        public T Find<T>(string name) where T : Entity
        {
            return this.Find(name) as T;
        }
    }
}

namespace WaveEngine.Framework.Services
{
    using System.Collections.Generic;
    using WaveEngine.Common.Input;

    public static class WaveServices
    {
        public static ScreenLayers ScreenLayers { get; private set; }

        public static Input Input { get; private set; }

        internal static void Initialize()
        {
            ScreenLayers = new ScreenLayers();
            Input = new Input();
        }
    }

    public class ScreenLayers
    {
        private readonly List<Scene> added = new List<Scene>();

        internal List<Scene> Scenes { get; } = new List<Scene>();

        public void AddScene(Scene scene)
        {
            this.added.Add(scene);
        }

        /// <summary>
        /// Creates each scene added since the last call and shows it.
        /// </summary>
        public void Apply()
        {
            foreach (var scene in this.added)
            {
                scene.CreateScene();
                this.Scenes.Add(scene);
            }

            this.added.Clear();
        }
    }

    public class Input
    {
        public KeyboardState KeyboardState { get; } = new KeyboardState();
    }
}

namespace WaveEngine.Framework.Graphics
{
    public class Transform2D : Component
    {
        public float X { get; set; }

        public float Y { get; set; }

        public float XScale { get; set; } = 1;

        public float YScale { get; set; } = 1;

        public float DrawOrder { get; set; }

        public float Opacity { get; set; } = 1;
    }

    public static class DefaultLayers
    {
        public const string Alpha = "Alpha";
        public const string GUI = "GUI";
        public const string Additive = "Additive";
    }
}

namespace WaveEngine.Framework.UI
{
    public enum HorizontalAlignment
    {
        Center,
    }
}
