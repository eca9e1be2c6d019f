namespace PongProject.GameModel
{
	using WaveEngine.Common.Graphics;

	/// <summary>
	/// One cell of a shape or of the board; X runs to the right and Y down.
	/// </summary>
	public class Block
	{
		public Block(string id, int x, int y, Color color)
		{
			this.Id = id;
			this.X = x;
			this.Y = y;
			this.Color = color;
		}

		public string Id { get; }

		public int X { get; set; }

		public int Y { get; set; }

		public Color Color { get; }
	}
}
