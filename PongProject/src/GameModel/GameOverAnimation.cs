/*
 * Fades the game-over entity in and reports completion once duration milliseconds have elapsed.
 */
namespace PongProject.GameModel
{
	using System;
	using WaveEngine.Framework;
	using WaveEngine.Framework.Graphics;

	public class GameOverAnimation : IAnimation
	{
		public bool IsCompleted
		{
			get
			{
				return this.timeout > this.duration;
			}
		}

		private readonly double duration;
		private readonly Entity gameOverEntity;
		private double timeout;

		public GameOverAnimation(double duration, Entity gameOverEntity)
		{
			this.duration = duration;
			this.gameOverEntity = gameOverEntity;
		}

		public void Update(TimeSpan delta)
		{
			this.timeout += delta.TotalMilliseconds;

			// The factor 3 reaches full opacity in a third of the duration: with 1000 ms, opacity
			// hits 1 at about 333 ms and is clamped there.
			this.gameOverEntity.FindComponent<Transform2D>().Opacity = Math.Min((float)(3 * this.timeout / this.duration), 1f);
		}
	}
}
