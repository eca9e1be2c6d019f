/*
 * Messages the game model raises on its EventBus. Shape changes carry old and new shapes, with the
 * old one null right after a start. Raise picks listeners by the event's exact type, and
 * GenericListener is not variant. A listener added for BlockEvent or ShapeChangedEvent therefore
 * receives nothing; register for the concrete classes.
 */
namespace PongProject.GameModel.Events
{
	public class GameStartedEvent
	{
	}

	public class GameOverEvent
	{
	}

	public class ShapeFixedEvent
	{
	}

	public abstract class ShapeChangedEvent
	{
		protected ShapeChangedEvent(Shape oldShape, Shape newShape)
		{
			this.OldShape = oldShape;
			this.NewShape = newShape;
		}

		public Shape OldShape { get; }

		public Shape NewShape { get; }
	}

	public class ManagedShapeChangedEvent : ShapeChangedEvent
	{
		public ManagedShapeChangedEvent(Shape oldShape, Shape newShape) : base(oldShape, newShape)
		{
		}
	}

	public class NextShapeChangedEvent : ShapeChangedEvent
	{
		public NextShapeChangedEvent(Shape oldShape, Shape newShape) : base(oldShape, newShape)
		{
		}
	}

	public abstract class BlockEvent
	{
		protected BlockEvent(Block block)
		{
			this.Block = block;
		}

		public Block Block { get; }
	}

	public class BlockAddedEvent : BlockEvent
	{
		public BlockAddedEvent(Block block) : base(block)
		{
		}
	}

	public class BlockRemovedEvent : BlockEvent
	{
		public BlockRemovedEvent(Block block) : base(block)
		{
		}
	}

	public class BlockMovedEvent : BlockEvent
	{
		public BlockMovedEvent(Block block) : base(block)
		{
		}
	}
}
