/*
 * Eases a block's entity toward the screen position of its grid cell, covering the fraction
 * delta/duration of the remaining distance on each Update, so steps shrink near the target.
 */
namespace PongProject.GameModel
{
	using System;
	using WaveEngine.Framework;
	using WaveEngine.Framework.Graphics;

	public class BlockMovementAnimation : IAnimation
	{
		public bool IsCompleted { get; private set; }

		private readonly Block block;
		private readonly Entity entity;
		private readonly double duration;

		public BlockMovementAnimation(Block block, Entity entity, double duration)
		{
			this.block = block;
			this.entity = entity;
			this.duration = duration;
		}

		public void Update(TimeSpan delta)
		{
			if (this.entity.IsDisposed)
			{
				this.IsCompleted = true;
				return;
			}

			var t = this.entity.FindComponent<Transform2D>();

			// The target is recomputed each call, so a block moved again mid-animation is followed
			// to its new cell; with duration 50 and 16 ms frames, a 29-unit gap shrinks to 19.72.
			var deltaX = MainScene.GetBlockPosition(this.block).X - t.X;
			var deltaY = MainScene.GetBlockPosition(this.block).Y - t.Y;

			t.X += deltaX * (float)(delta.TotalMilliseconds / this.duration);
			t.Y += deltaY * (float)(delta.TotalMilliseconds / this.duration);

			int completedMovementsCount = 0;

			// Within 0.001 of the target an axis snaps exactly, and the animation ends only when
			// both axes have snapped.
			if(Math.Abs(t.X - MainScene.GetBlockPosition(this.block).X) < 0.001)
			{
				t.X = MainScene.GetBlockPosition(this.block).X;
				completedMovementsCount++;
			}

			if(Math.Abs(t.Y  - MainScene.GetBlockPosition(this.block).Y) < 0.001)
			{
				t.Y = MainScene.GetBlockPosition(this.block).Y;
				completedMovementsCount++;
			}

			this.IsCompleted = completedMovementsCount >= 2;
		}
	}
}
