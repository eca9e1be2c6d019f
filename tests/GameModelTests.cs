/*
 * Tests the falling-shape model on its own, with no scene. Each test builds a GameModel whose
 * Random answers Next(int) with one fixed kind, starts it, and puts board blocks straight into
 * model.Blocks. It then moves the shape with ApplyTransform or advances time with Update. The
 * first test finds where walls, the top edge and placed blocks refuse a move or a turn; the second
 * drops a shape into a prepared pit and follows the events, the score and the rows after the shape
 * is fixed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PongProject.GameModel;
using PongProject.GameModel.Events;
using Xunit;

namespace Tests
{
    public class GameModelTests
    {
        /// <summary>
        /// Shape kind handed to FixedRandom; the asserts show kind 0 starting as a flat four-cell
        /// line on (3,0) to (6,0).
        /// </summary>
        private const int I = 0;

        private static GameModel Start(int kind)
        {
            var model = new GameModel(new FixedRandom(kind));
            model.StartGame();
            return model;
        }

        /// <summary>
        /// Cells come in the order Blocks holds them, so each Assert.Equal also pins that order.
        /// </summary>
        private static (int X, int Y)[] Cells(GameModel model) => model.ManagedShape.Blocks.Select(block => (block.X, block.Y)).ToArray();

        [Fact]
        public void WallsAndBlocksStopAMoveOrATurn()
        {
            var model = Start(I);
            Assert.Equal(new[] { (3, 0), (4, 0), (5, 0), (6, 0) }, Cells(model));

            // On the top row the upright I would stand above the board.
            model.ApplyTransform(ShapeTransforms.ClockwiseRotation);
            Assert.Equal(new[] { (3, 0), (4, 0), (5, 0), (6, 0) }, Cells(model));

            // Only three of the five moves fit, taking X from 3 to 0; the wall refuses the last
            // two.
            for (var i = 0; i < 5; i++)
            {
                model.ApplyTransform(ShapeTransforms.MoveLeft);
            }

            Assert.Equal(new[] { (0, 0), (1, 0), (2, 0), (3, 0) }, Cells(model));

            model.ApplyTransform(ShapeTransforms.MoveDown);
            // One row down the turn fits: the line turns clockwise about its second cell (1,1)
            // into column 1, rows 0 to 3, and the counter-clockwise turn puts it back on row 1.
            model.ApplyTransform(ShapeTransforms.ClockwiseRotation);
            Assert.Equal(new[] { (1, 0), (1, 1), (1, 2), (1, 3) }, Cells(model));
            model.ApplyTransform(ShapeTransforms.CounterClockwiseRotation);
            Assert.Equal(new[] { (0, 1), (1, 1), (2, 1), (3, 1) }, Cells(model));

            // Blocks added straight to model.Blocks count in the checks: (4,1) is just right of
            // the line's end at (3,1), so MoveRight is refused, and (1,3) is on the column the
            // clockwise turn would fill.
            model.Blocks.Add(new Block("Board", 4, 1, default));
            model.ApplyTransform(ShapeTransforms.MoveRight);
            model.Blocks.Add(new Block("Board", 1, 3, default));
            model.ApplyTransform(ShapeTransforms.ClockwiseRotation);
            Assert.Equal(new[] { (0, 1), (1, 1), (2, 1), (3, 1) }, Cells(model));
        }

        [Fact]
        public void ShapeFixesWhenItCannotFallAndFullRowsClear()
        {
            var model = Start(I);
            // Listeners log only each event's kind, so the final assert checks both the counts and
            // the order.
            var events = new List<string>();
            model.EventBus.AddListener(new GenericListener<BlockAddedEvent>(ev => events.Add("added")));
            model.EventBus.AddListener(new GenericListener<ShapeFixedEvent>(ev => events.Add("fixed")));
            model.EventBus.AddListener(new GenericListener<BlockRemovedEvent>(ev => events.Add("removed")));
            model.EventBus.AddListener(new GenericListener<BlockMovedEvent>(ev => events.Add("moved")));
            model.EventBus.AddListener(new GenericListener<NextShapeChangedEvent>(ev => events.Add("next")));
            model.EventBus.AddListener(new GenericListener<ManagedShapeChangedEvent>(ev => events.Add("managed")));

            // The upright I drops down column 4 and fills rows 17 and 19; row 18 stays and falls
            // one row, the block on row 16 two.
            var row18 = Enumerable.Range(1, 9).Where(x => x != 4).Select(x => new Block("Mid" + x, x, 18, default)).ToList();
            // Column 0 is left out of row 18, so that row stays short of full even after the shape
            // fills column 4.
            var top = new Block("Top", 9, 16, default);
            model.Blocks.AddRange(Enumerable.Range(0, 10).Where(x => x != 4).SelectMany(x => new[] { new Block("Low", x, 19, default), new Block("High", x, 17, default) }));
            model.Blocks.AddRange(row18.Append(top));
            // Down one row first so the clockwise turn fits, as in the first test: the line
            // becomes column 4, rows 0 to 3.
            model.ApplyTransform(ShapeTransforms.MoveDown);
            model.ApplyTransform(ShapeTransforms.ClockwiseRotation);
            var shape = model.ManagedShape;
            // Sixteen step lengths in one Update carry the shape from rows 0-3 to rows 16-19; it
            // is not fixed yet, so the same shape is still managed.
            model.Update(TimeSpan.FromTicks(model.StepLimit.Ticks * 16));
            Assert.Equal(shape, model.ManagedShape);
            Assert.Equal(new[] { (4, 16), (4, 17), (4, 18), (4, 19) }, Cells(model));

            // One more step finds it cannot fall: 4 added (its cells), fixed, 20 removed (rows 17
            // and 19, ten each), 11 moved (8 Mid blocks and the shape's row-18 cell, plus Top and
            // the shape's row-16 cell), then next and managed.
            model.Update(model.StepLimit);
            Assert.NotEqual(shape, model.ManagedShape);
            var expected = Enumerable.Repeat("added", 4).Append("fixed").Concat(Enumerable.Repeat("removed", 20)).Concat(Enumerable.Repeat("moved", 11));
            Assert.Equal(expected.Append("next").Append("managed"), events);
            // Two cleared rows give 200. Mid blocks had only row 19 cleared below them and drop
            // one row; Top and the shape's top cell drop two.
            Assert.Equal(200, model.Score);
            Assert.All(row18, block => Assert.Equal(19, block.Y));
            Assert.Equal(18, top.Y);
            Assert.Equal(new[] { (4, 18), (4, 19) }, model.Blocks.Where(block => block.X == 4).Select(block => (block.X, block.Y)).OrderBy(cell => cell.Y));
        }

        /// <summary>
        /// Overrides only Next(int); every other Random member keeps its normal behaviour.
        /// </summary>
        private class FixedRandom : Random
        {
            private readonly int kind;

            public FixedRandom(int kind)
            {
                this.kind = kind;
            }

            public override int Next(int maxValue) => this.kind;
        }
    }
}
