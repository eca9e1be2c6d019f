/*
 * Floats an entity upward while fading it out over duration milliseconds, then invokes the
 * callback, which the scene uses to remove the entity.
 */
namespace PongProject.GameModel
{
	using System;
	using WaveEngine.Framework;
	using WaveEngine.Framework.Graphics;

	public class BlockRemoveAnimation : IAnimation
	{
		public bool IsCompleted
		{
			get
			{
				return this.timeout > this.duration;
			}
		}

		private readonly Entity entity;
		private readonly double duration;
		private readonly Action callback;
		private double timeout;

		public BlockRemoveAnimation(Entity entity, double duration, Action callback)
		{
			this.entity = entity;
			this.duration = duration;
			this.callback = callback;
		}

		public void Update(TimeSpan delta)
		{
			this.timeout += delta.TotalMilliseconds;

			// The upward step grows with elapsed time, so the rise accelerates; with duration 500,
			// after 250 ms the step is 0.5 units per call and opacity is 0.5.
			this.entity.FindComponent<Transform2D>().Y -= (float)(this.timeout / this.duration);
			this.entity.FindComponent<Transform2D>().Opacity = (float)(1.0 - (this.timeout / this.duration));

            if (this.IsCompleted)
            {
                this.callback();
            }
		}
	}
}
