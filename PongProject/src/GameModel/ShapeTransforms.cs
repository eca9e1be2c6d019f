/*
 * The moves and turns GameModel.ApplyTransform applies to the falling shape.
 */
namespace PongProject.GameModel
{
	public enum ShapeTransforms
	{
		CounterClockwiseRotation,
		ClockwiseRotation,
		MoveLeft,
		MoveRight,
		MoveDown,
	}
}
