namespace PongProject.GameModel
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Events;
	using WaveEngine.Common.Graphics;

	/// <summary>
	/// The board of 10 columns by 20 rows, X to the right and Y down, with the falling shape, the
	/// next one and the score.
	/// </summary>
	public class GameModel
	{
		public const int Columns = 10;
		public const int Rows = 20;

		/// <summary>
		/// The cells (X, Y pairs) of the seven four-block shapes, each with LeftTop at (0, 0). The
		/// second cell is the one a shape turns about, in its lower row where it has two, so that
		/// a shape can turn while on the top row.
		/// </summary>
		private static readonly int[][] ShapeCells =
		{
			new[] { 0, 0, 1, 0, 2, 0, 3, 0 },
			new[] { 0, 0, 1, 1, 1, 0, 0, 1 },
			new[] { 1, 0, 1, 1, 0, 1, 2, 1 },
			new[] { 1, 0, 1, 1, 2, 0, 0, 1 },
			new[] { 0, 0, 1, 1, 1, 0, 2, 1 },
			new[] { 0, 0, 1, 1, 0, 1, 2, 1 },
			new[] { 2, 0, 1, 1, 0, 1, 2, 1 },
		};

		private static readonly Color[] ShapeColors = { Color.Cyan, Color.Yellow, Color.Purple, Color.Green, Color.Red, Color.Blue, Color.Orange };

		private readonly Random random;

		private TimeSpan stepTime;

		private int lastId;

		public GameModel() : this(new Random())
		{
		}

		internal GameModel(Random random)
		{
			this.random = random;
		}

		public EventBus EventBus { get; } = new EventBus();

		/// <summary>
		/// The fixed blocks on the board.
		/// </summary>
		public List<Block> Blocks { get; } = new List<Block>();

		public Shape ManagedShape { get; private set; }

		public Shape NextShape { get; private set; }

		public int Score { get; private set; }

		public bool IsStarted { get; private set; }

		/// <summary>
		/// Milliseconds left, once a game is over, before the next one starts.
		/// </summary>
		public int RestartCounter { get; private set; }

		/// <summary>
		/// The time the falling shape takes to drop one row.
		/// </summary>
		public TimeSpan StepLimit { get; } = TimeSpan.FromMilliseconds(500);

		public void StartGame()
		{
			this.Blocks.Clear();
			this.Score = 0;
			this.NextShape = null;
			this.ManagedShape = null;
			this.stepTime = TimeSpan.Zero;
			this.IsStarted = true;
			this.EventBus.Raise(new GameStartedEvent());
			this.BringInShape();
		}

		public void Update(TimeSpan elapsed)
		{
			if (!this.IsStarted)
			{
				this.RestartCounter -= (int)elapsed.TotalMilliseconds;
				if (this.RestartCounter <= 0)
				{
					this.StartGame();
				}

				return;
			}

			this.stepTime += elapsed;
			while (this.IsStarted && this.stepTime >= this.StepLimit)
			{
				this.stepTime -= this.StepLimit;
				if (!this.MoveManagedShape(block => block.X, block => block.Y + 1))
				{
					this.FixManagedShape();
				}
			}
		}

		public void ApplyTransform(ShapeTransforms transform)
		{
			if (!this.IsStarted)
			{
				return;
			}

			var pivot = this.ManagedShape.Blocks[1];
			switch (transform)
			{
				case ShapeTransforms.MoveLeft:
					this.MoveManagedShape(block => block.X - 1, block => block.Y);
					break;
				case ShapeTransforms.MoveRight:
					this.MoveManagedShape(block => block.X + 1, block => block.Y);
					break;
				case ShapeTransforms.MoveDown:
					this.MoveManagedShape(block => block.X, block => block.Y + 1);
					break;
				case ShapeTransforms.ClockwiseRotation:
					this.MoveManagedShape(block => pivot.X - (block.Y - pivot.Y), block => pivot.Y + (block.X - pivot.X));
					break;
				case ShapeTransforms.CounterClockwiseRotation:
					this.MoveManagedShape(block => pivot.X + (block.Y - pivot.Y), block => pivot.Y - (block.X - pivot.X));
					break;
			}
		}

		/// <summary>
		/// Moves every block of the falling shape to its new cell, or none when any cell is off the
		/// board or taken.
		/// </summary>
		private bool MoveManagedShape(Func<Block, int> newX, Func<Block, int> newY)
		{
			var blocks = this.ManagedShape.Blocks;
			var cells = blocks.Select(block => (X: newX(block), Y: newY(block))).ToList();
			if (!cells.All(cell => this.IsFree(cell.X, cell.Y)))
			{
				return false;
			}

			for (var i = 0; i < blocks.Count; i++)
			{
				blocks[i].X = cells[i].X;
				blocks[i].Y = cells[i].Y;
			}

			return true;
		}

		private bool IsFree(int x, int y)
		{
			return x >= 0 && x < Columns && y >= 0 && y < Rows && !this.Blocks.Any(block => block.X == x && block.Y == y);
		}

		private void FixManagedShape()
		{
			foreach (var block in this.ManagedShape.Blocks)
			{
				this.Blocks.Add(block);
				this.EventBus.Raise(new BlockAddedEvent(block));
			}

			this.EventBus.Raise(new ShapeFixedEvent());

			var fullRows = this.Blocks.GroupBy(block => block.Y).Where(row => row.Count() == Columns).Select(row => row.Key).ToList();
			foreach (var block in this.Blocks.Where(block => fullRows.Contains(block.Y)).ToList())
			{
				this.Blocks.Remove(block);
				this.EventBus.Raise(new BlockRemovedEvent(block));
			}

			foreach (var block in this.Blocks)
			{
				var fall = fullRows.Count(row => row > block.Y);
				if (fall > 0)
				{
					block.Y += fall;
					this.EventBus.Raise(new BlockMovedEvent(block));
				}
			}

			this.Score += 100 * fullRows.Count;
			this.BringInShape();
		}

		/// <summary>
		/// The next shape moves to the top middle and falls; the game is over when it lands on
		/// blocks. The preview's entity goes before the same shape's falling entity comes, since
		/// the scene names both after the shape.
		/// </summary>
		private void BringInShape()
		{
			var oldManagedShape = this.ManagedShape;
			var oldNextShape = this.NextShape;
			var shape = oldNextShape ?? this.CreateShape();
			var left = (Columns - (int)shape.RightBottom.X - 1) / 2;
			foreach (var block in shape.Blocks)
			{
				block.X += left;
			}

			this.ManagedShape = shape;
			this.NextShape = this.CreateShape();
			this.EventBus.Raise(new NextShapeChangedEvent(oldNextShape, this.NextShape));
			this.EventBus.Raise(new ManagedShapeChangedEvent(oldManagedShape, this.ManagedShape));

			if (shape.Blocks.Any(block => !this.IsFree(block.X, block.Y)))
			{
				this.IsStarted = false;
				this.RestartCounter = 10000;
				this.EventBus.Raise(new GameOverEvent());
			}
		}

		private Shape CreateShape()
		{
			var kind = this.random.Next(ShapeCells.Length);
			var cells = ShapeCells[kind];
			var blocks = Enumerable.Range(0, 4).Select(i => new Block("Block" + ++this.lastId, cells[2 * i], cells[2 * i + 1], ShapeColors[kind])).ToList();
			return new Shape("Shape" + ++this.lastId, blocks);
		}
	}
}
