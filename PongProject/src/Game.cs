/*
 * Polls the keyboard each frame, turns Q, E, A, D and S presses into rotations and moves of the
 * model's shape, then advances the model. A shared cooldown, clickTimeout, throttles repeats: an
 * accepted press sets it to clickSensitivity milliseconds, and no key is read until elapsed frame
 * time has drawn it to zero or below.
 */
namespace PongProject
{
	using System;
	using WaveEngine.Common;
	using WaveEngine.Framework;
	using WaveEngine.Framework.Services;
	using GameModel;
	using WaveEngine.Common.Input;

	public class Game : WaveEngine.Framework.Game
	{
		private GameModel.GameModel model;

		/// <summary>
		/// Starts at zero, so the first press is accepted at once.
		/// </summary>
		private int clickTimeout;

		private int clickSensitivity;

		public override void Initialize(IAdapter adapter)
		{
			base.Initialize(adapter);

			this.model = new GameModel.GameModel();

			this.clickSensitivity = 100;

			var screenLayers = WaveServices.ScreenLayers;
			screenLayers.AddScene(new MainScene(this.model));
			screenLayers.Apply();
        }

		public override void UpdateFrame(TimeSpan gameTime)
		{
			base.UpdateFrame(gameTime);

			// With 16 ms frames after a press, 100 drops to 4 after six frames and to -12 on the
			// seventh, when keys are read again.
			this.clickTimeout -= (int)gameTime.TotalMilliseconds;

			if(this.clickTimeout <= 0)
			{
				var state = WaveServices.Input.KeyboardState;

				if(state.Q == ButtonState.Pressed)
				{
					this.model.ApplyTransform(ShapeTransforms.CounterClockwiseRotation);
					this.clickTimeout = this.clickSensitivity;
				}

				if(state.E == ButtonState.Pressed)
				{
					this.model.ApplyTransform(ShapeTransforms.ClockwiseRotation);
					this.clickTimeout = this.clickSensitivity;
				}

				if(state.A == ButtonState.Pressed)
				{
					this.model.ApplyTransform(ShapeTransforms.MoveLeft);
					this.clickTimeout = this.clickSensitivity;
				}

				if(state.D == ButtonState.Pressed)
				{
					this.model.ApplyTransform(ShapeTransforms.MoveRight);
					this.clickTimeout = this.clickSensitivity;
				}

				if(state.S == ButtonState.Pressed)
				{
					this.model.ApplyTransform(ShapeTransforms.MoveDown);
					this.clickTimeout = this.clickSensitivity;
				}
			}

			this.model.Update(gameTime);
		}
	}
}
