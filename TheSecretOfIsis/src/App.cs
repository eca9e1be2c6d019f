/*
 * Hosts the game in a 1280 by 800 window: Initialize creates the game and passes it the adapter,
 * then each Update and Draw tick is forwarded to its frame methods.
 */
using System;
using WaveEngine.Adapter;
using PongProject;

namespace TheSecretOfIsis
{
    public class App : WaveEngine.Adapter.Application
    {
        private PongProject.Game game;
        public App()
        {
            this.WindowTitle = "The Secret of Isis";
            this.Width = 1280;
            this.Height = 800;
        }
        public override void Initialize()
        {
            this.WindowTitle = "The Secret of Isis";
            this.game = new PongProject.Game();
            this.game.Initialize(this.Adapter);
        }
        public override void Update(TimeSpan elapsedTime)
        {
            // Ticks that arrive while the game field is still null are skipped.
            if (this.game != null)
                this.game.UpdateFrame(elapsedTime);
        }
        public override void Draw(TimeSpan elapsedTime)
        {
            if (this.game != null)
                this.game.DrawFrame(elapsedTime);
        }
    }
}
