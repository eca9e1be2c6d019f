/*
 * A shape's id and blocks; LeftTop and RightBottom recompute the blocks' minimum and maximum X and
 * Y on each read, so a flat bar on row 0 gives RightBottom (3, 0).
 */
namespace PongProject.GameModel
{
	using System.Collections.Generic;
	using System.Linq;
	using WaveEngine.Common.Math;

	public class Shape
	{
		public Shape(string id, IList<Block> blocks)
		{
			this.Id = id;
			this.Blocks = blocks;
		}

		public string Id { get; }

		/// <summary>
		/// The shape turns about its second block.
		/// </summary>
		public IList<Block> Blocks { get; }

		public Vector2 LeftTop => new Vector2(this.Blocks.Min(block => block.X), this.Blocks.Min(block => block.Y));

		public Vector2 RightBottom => new Vector2(this.Blocks.Max(block => block.X), this.Blocks.Max(block => block.Y));
	}
}
