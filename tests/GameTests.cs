/*
 * Drives the whole game through App and checks the results in the scene's entities and in the
 * private GameModel. The constructor takes the model by reflection, out of App's private field
 * game and then that object's private field model. Frames writes all five keys and calls Update
 * and then Draw with 16 ms, so each call is one frame of Run. The tests share the static
 * WaveServices, so the assembly attribute turns off parallel runs.
 */
using System;
using System.Linq;
using System.Reflection;
using PongProject;
using PongProject.GameModel;
using PongProject.GameModel.Events;
using TheSecretOfIsis;
using WaveEngine.Common.Input;
using WaveEngine.Components.UI;
using WaveEngine.Framework;
using WaveEngine.Framework.Graphics;
using WaveEngine.Framework.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The game as Program.Main joins it: App initialized as Run does, keys in WaveServices.Input,
    /// 16 ms frames through Update and Draw, and the scene's entities checked.
    /// </summary>
    public class GameTests
    {
        private readonly App app = new App();
        private readonly GameModel model;

        public GameTests()
        {
            this.app.Initialize();
            // GetField returns null for a field that is not there, so renaming either private
            // field makes the constructor throw.
            var game = typeof(App).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.app);
            this.model = (GameModel)typeof(PongProject.Game).GetField("model", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        /// <summary>
        /// Scenes fills only in ScreenLayers.Apply, so this is the first scene applied.
        /// </summary>
        private static EntityManager Entities => WaveServices.ScreenLayers.Scenes[0].EntityManager;

        private static Transform2D TransformOf(string name) => Entities.Find(name).FindComponent<Transform2D>();

        /// <summary>
        /// Any other character, such as the default space, releases all five keys, as Run does for
        /// an unmapped character.
        /// </summary>
        private void Frames(int count, char key = ' ')
        {
            var keyboard = WaveServices.Input.KeyboardState;
            for (var i = 0; i < count; i++)
            {
                keyboard.Q = key == 'Q' ? ButtonState.Pressed : ButtonState.Release;
                keyboard.E = key == 'E' ? ButtonState.Pressed : ButtonState.Release;
                keyboard.A = key == 'A' ? ButtonState.Pressed : ButtonState.Release;
                keyboard.D = key == 'D' ? ButtonState.Pressed : ButtonState.Release;
                keyboard.S = key == 'S' ? ButtonState.Pressed : ButtonState.Release;
                this.app.Update(TimeSpan.FromMilliseconds(16));
                this.app.Draw(TimeSpan.FromMilliseconds(16));
            }
        }

        private (int X, int Y)[] Cells(Shape shape) => shape.Blocks.Select(block => (block.X, block.Y)).ToArray();

        [Fact]
        public void FallingShapeMovesAndTurnsOnKeysWithTheKeyDelay()
        {
            var shape = this.model.ManagedShape;
            var start = this.Cells(shape);

            // A key is read again only 100 ms after the last press: the first frame of A applies,
            // D then applies on the fifth frame it is held, S and E and Q likewise on the seventh.
            // Turning clockwise first lets every shape turn one row below the top, the I too.
            this.Frames(3, 'A');
            Assert.Equal(start.Select(cell => (cell.X - 1, cell.Y)), this.Cells(shape));
            this.Frames(4, 'D');
            Assert.Equal(start.Select(cell => (cell.X - 1, cell.Y)), this.Cells(shape));
            // This D frame is frame 8, 7 × 16 = 112 ms after A's press on frame 1 and the first
            // past 100 ms, so the shape moves back to its start column; S then applies on frame
            // 15, E on 22 and Q on 29.
            this.Frames(1, 'D');
            this.Frames(7, 'S');
            var lowered = start.Select(cell => (cell.X, cell.Y + 1)).ToArray();
            Assert.Equal(lowered, this.Cells(shape));
            this.Frames(7, 'E');
            Assert.NotEqual(lowered, this.Cells(shape));
            this.Frames(7, 'Q');
            Assert.Equal(lowered, this.Cells(shape));

            // 29 frames so far; the shape steps down one row at 500 ms, and the scene follows.
            this.Frames(30);
            // 59 frames make 944 ms, past 500 but short of 1000, so there is one step down on top
            // of the row S added.
            Assert.Equal(start.Select(cell => (cell.X, cell.Y + 2)), this.Cells(shape));
            foreach (var block in shape.Blocks)
            {
                // The shape's entity is named by shape.Id and has one child per block, named by
                // block.Id; each child's Transform2D must match GetBlockPosition within 0.01.
                var transform = Entities.Find(shape.Id).FindChild(block.Id).FindComponent<Transform2D>();
                Assert.Equal(MainScene.GetBlockPosition(block).X, transform.X, 0.01);
                Assert.Equal(MainScene.GetBlockPosition(block).Y, transform.Y, 0.01);
            }
        }

        [Fact]
        public void FullRowClearsBlocksAboveFallAndScoreShows100()
        {
            var shape = this.model.ManagedShape;
            // X of the shape's cells on its lowest row; row 19 is filled in every other column, so
            // the shape dropped straight down completes it.
            var bottom = shape.Blocks.Where(block => block.Y == shape.RightBottom.Y).Select(block => block.X).ToList();
            var row = Enumerable.Range(0, GameModel.Columns).Where(x => !bottom.Contains(x)).Select(x => new Block("Row" + x, x, 19, default)).ToList();
            var above = new Block("Above", 0, 18, default);
            foreach (var block in row.Append(above))
            {
                this.model.Blocks.Add(block);
                // Adding to Blocks alone raises no event (the model test logs "added" only for the
                // shape's cells), so BlockAddedEvent is raised by hand for the scene to make these
                // entities.
                this.model.EventBus.Raise(new BlockAddedEvent(block));
            }

            // S is held every frame and applies every seventh frame under the key delay, until the
            // fixed shape is replaced.
            while (this.model.ManagedShape == shape)
            {
                this.Frames(1, 'S');
            }

            Assert.Equal("100", Entities.Find("ScoreText").FindComponent<TextControl>().Text);
            // 40 frames, 640 ms, pass before the entities are checked.
            this.Frames(40);
            Assert.All(row, block => Assert.Null(Entities.Find(block.Id)));
            // One row was cleared below Above, so it ends at row 19's position.
            Assert.Equal(MainScene.GetBlockPosition(new Block("Cell", 0, 19, default)).Y, TransformOf("Above").Y);
        }

        [Fact]
        public void GameOverShowsOverlayAndCountdownThenRestartsAfterTenSeconds()
        {
            Assert.Equal(0, TransformOf("GameOver").Opacity);

            // Shapes dropped straight down pile up in the middle columns until one cannot come in.
            while (this.model.IsStarted)
            {
                this.Frames(1, 'S');
            }

            // A block fixed on the board, kept to check that the restart removes its entity.
            var board = this.model.Blocks.First();
            // 480 ms after the loop ends the overlay is fully shown and the countdown reads 9
            // seconds.
            this.Frames(30);
            Assert.Equal(1, TransformOf("GameOver").Opacity);
            Assert.Equal(0.8f, TransformOf("RestartLabel").Opacity);
            Assert.Equal("Restart in 9 seconds", Entities.Find("RestartLabel").FindComponent<TextControl>().Text);
            Assert.Null(Entities.Find(this.model.ManagedShape.Id));

            // 30 + 594 = 624 frames, 9984 ms: the kept block's entity is gone but the game is
            // still stopped; the 625th frame reaches 10000 ms and restarts it with score 0.
            this.Frames(594);
            Assert.Null(Entities.Find(board.Id));
            Assert.False(this.model.IsStarted);
            this.Frames(1);
            Assert.True(this.model.IsStarted);
            Assert.Equal(0, TransformOf("GameOver").Opacity);
            Assert.NotNull(Entities.Find(this.model.ManagedShape.Id));
            Assert.Equal("0", Entities.Find("ScoreText").FindComponent<TextControl>().Text);
        }
    }
}
