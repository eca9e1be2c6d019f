/*
 * Renders the model's state: the constructor subscribes to model events and turns each into entity
 * changes or queued animations, CreateScene builds the fixed entities and starts the game, and
 * Draw advances each frame. Entities are named by shape and block Ids, which is how listeners find
 * and remove them later. The animations list is shared between the listeners, which append to it,
 * and Draw, which updates every animation once per frame and discards the completed ones.
 */
namespace PongProject
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using WaveEngine.Common.Graphics;
	using WaveEngine.Components.Cameras;
	using WaveEngine.Components.Graphics2D;
	using WaveEngine.Components.UI;
	using WaveEngine.Framework;
	using WaveEngine.Framework.Graphics;
	using WaveEngine.Framework.Services;
	using WaveEngine.Framework.UI;
	using GameModel;
	using GameModel.Events;
	using WaveEngine.Common.Math;

	public class MainScene : Scene
	{
		private readonly GameModel.GameModel model;

		private ICollection<IAnimation> animations = new List<IAnimation>();

		public MainScene(GameModel.GameModel model)
		{
			this.model = model;

			this.model.EventBus.AddListener(new GenericListener<GameStartedEvent>(ev => {
				// Hides the game-over image and restart label, which are created fully opaque.
				this.EntityManager.Find("GameOver").FindComponent<Transform2D>().Opacity = 0.0f;
				this.EntityManager.Find("RestartLabel").FindComponent<Transform2D>().Opacity = 0.0f;
			}));

			this.model.EventBus.AddListener(new GenericListener<ManagedShapeChangedEvent>(ev => {
				if(ev.OldShape != null)
				{
					// With no old shape nothing is removed; otherwise the old shape's entity is
					// removed before the new shape's entity is added.
					this.EntityManager.Remove(ev.OldShape.Id);
				}

				this.EntityManager.Add(this.CreateShapeEntity(ev.NewShape));
			}));

			this.model.EventBus.AddListener(new GenericListener<GameOverEvent>(ev =>
			{
				// Drops pending animations but the fades of cleared rows, so nothing moves blocks that
				// are about to fade out and every fading block is still removed.
				this.animations = this.animations.Where(animation => animation is BlockRemoveAnimation).ToList();
				this.animations.Add(new GameOverAnimation(1000, this.EntityManager.Find("GameOver")));

				// The falling and preview shapes vanish at once, while each fixed block gets a
				// 2000 ms fade whose callback removes its entity.
				this.EntityManager.Remove(this.model.NextShape.Id);
				this.EntityManager.Remove(this.model.ManagedShape.Id);

				foreach (var block in this.model.Blocks)
				{
					this.animations.Add(new BlockRemoveAnimation(this.EntityManager.Find(block.Id), 2000, () => this.EntityManager.Remove(block.Id)));
				}
			}));

			this.model.EventBus.AddListener(new GenericListener<NextShapeChangedEvent>(ev =>
			{
				if (ev.OldShape != null)
				{
					this.EntityManager.Remove(ev.OldShape.Id);
				}

				// Goes through CreateNextShapeEntity, which places the shape in the preview area
				// rather than on the board.
				this.EntityManager.Add(this.CreateNextShapeEntity(ev.NewShape));
			}));

			this.model.EventBus.AddListener(new GenericListener<ShapeFixedEvent>(ev =>
			{
			}));

			this.model.EventBus.AddListener(new GenericListener<BlockAddedEvent>(ev =>
			{
				// A block added to the board becomes its own top-level entity, separate from any
				// shape entity.
				this.EntityManager.Add(this.CreateBlockEntity(ev.Block));
			}));

			this.model.EventBus.AddListener(new GenericListener<BlockRemovedEvent>(ev =>
			{
                // The block's entity stays for the 500 ms fade and is removed by the callback when
                // it ends.
                this.animations.Add(new BlockRemoveAnimation(this.EntityManager.Find<Entity>(ev.Block.Id), 500.0, () => this.EntityManager.Remove(ev.Block.Id)));
			}));

			this.model.EventBus.AddListener(new GenericListener<BlockMovedEvent>(ev =>
			{
				// Moves take a tenth of the model's StepLimit, the same duration used for the
				// falling shape's blocks.
				this.animations.Add(new BlockMovementAnimation(ev.Block, this.EntityManager.Find<Entity>(ev.Block.Id), this.model.StepLimit.TotalMilliseconds / 10.0));
			}));
		}

		public static Vector2 GetBlockPosition(Block block)
		{
			// Cells are 29 units square with the board's origin at (215, 30); block (2, 3) maps to
			// (273, 117).
			return new Vector2(block.X * 29 + 215, block.Y * 29 + 30);
		}

		protected override void CreateScene()
		{
			var bgr = new Entity("Background")
				.AddComponent(new Transform2D())
				.AddComponent(new Sprite("Content/tetris_bgr.wpk"))
				.AddComponent(new SpriteRenderer(DefaultLayers.Alpha));

			EntityManager.Add(bgr);

			var camera = new FixedCamera("Camera", new Vector3(0.0f, 0.0f, 50.0f), Vector3.Zero);
			this.EntityManager.Add(camera);

			var scoreText = new Entity("ScoreText")
				.AddComponent(new Transform2D { X = 15, Y = 123, XScale = 0.6f, YScale = 0.6f, DrawOrder = 0.3f });

			scoreText.AddComponent(new TextControl("Content/Roboto.wpk")
			{
				Text = this.model.Score.ToString(CultureInfo.InvariantCulture),
				Foreground = Color.White
			}).AddComponent(new TextControlRenderer());

			this.EntityManager.Add(scoreText);

			var gameOverEntity = new Entity("GameOver")
				.AddComponent(new Transform2D { DrawOrder = 0.2f, Opacity = 1.0f })
				.AddComponent(new Sprite("Content/game_over.wpk"))
				.AddComponent(new SpriteRenderer(DefaultLayers.GUI));

			this.EntityManager.Add(gameOverEntity);

			var restartLabelEntity = new Entity("RestartLabel")
				.AddComponent(new Transform2D { Y = 10.0f, Opacity = 1.0f, DrawOrder = 0.0f });

			restartLabelEntity.AddComponent(new TextControl("Content/Roboto.wpk") { Text = "Restart in 9 seconds", Foreground = Color.White, HorizontalAlignment = HorizontalAlignment.Center })
				.AddComponent(new TextControlRenderer());

			this.EntityManager.Add(restartLabelEntity);

			// Started last, after the entities that listeners look up by name exist.
			this.model.StartGame();
		}

		protected override void Draw(TimeSpan gameTime)
		{
			// Between rounds the restart label follows the game-over fade at 80% of its opacity.
			if (!this.model.IsStarted)
			{
				var restartLabelEntity = this.EntityManager.Find("RestartLabel");
				var restartLabelTransform = restartLabelEntity.FindComponent<Transform2D>();

				restartLabelTransform.Opacity = this.EntityManager.Find("GameOver").FindComponent<Transform2D>().Opacity * 0.8f;
				restartLabelEntity.FindComponent<TextControl>().Text = $"Restart in {this.model.RestartCounter / 1000} seconds";
			}

            this.UpdateManagedShape(gameTime);

			// Updates run over a copy so the collection can change during the loop without
			// breaking enumeration; filtering afterwards drops completed animations, so a
			// BlockRemoveAnimation callback runs on one frame only.
			this.animations.ToList().ForEach(animation => animation.Update(gameTime));
			this.animations = this.animations.Where(animation => !animation.IsCompleted).ToList();

			this.EntityManager.Find<Entity>("ScoreText").FindComponent<TextControl>().Text = this.model.Score.ToString(CultureInfo.InvariantCulture);

			base.Draw(gameTime);
		}

		private void UpdateManagedShape(TimeSpan gameTime)
		{
			if (this.model.IsStarted)
			{
				var entity = this.EntityManager.Find<Entity>(this.model.ManagedShape.Id);

				foreach (var block in this.model.ManagedShape.Blocks)
				{
					this.UpdateBlockPosition(gameTime, entity, block);
				}
			}
		}

		private Entity CreateNextShapeEntity(Shape shape)
		{
			var entity = this.CreateShapeEntity(shape);

			// The cast applies before the multiply; a span of 3 gives width 87, so a block at X 0
			// lands at 0 + 135 - 43 = 92, centring the preview around 135.
			var width = (int)(shape.RightBottom.X - shape.LeftTop.X) * 29;

            foreach (var block in this.model.NextShape.Blocks)
            {
                var blockEntity = entity.FindChild(block.Id);
                var blockEntityTransform = blockEntity.FindComponent<Transform2D>();
                blockEntityTransform.X = block.X * 29 + 135 - width / 2;
                blockEntityTransform.Y = block.Y * 29 + 113;
            }

			return entity;
		}

		private void UpdateBlockPosition(TimeSpan gameTime, Entity shape, Block block)
		{
			var child = shape.FindChild(block.Id);

			// Builds a fresh animation and applies a single step, so the falling shape's blocks
			// ease one step per frame toward their cells without being queued.
			var animation = new BlockMovementAnimation(block, child, this.model.StepLimit.TotalMilliseconds / 10.0);
			animation.Update(gameTime);
		}

		private Entity CreateShapeEntity(Shape shape)
		{
			var entity = new Entity(shape.Id);

			foreach (var child in shape.Blocks.Select(this.CreateBlockEntity))
			{
				entity.AddChild(child);
			}

			return entity;
		}

		private Entity CreateBlockEntity(Block block)
		{
			var blockEntity = new Entity(block.Id)
				.AddComponent(new SpriteRenderer(DefaultLayers.Additive))
				.AddComponent(new Sprite("Content/block.wpk") { TintColor = block.Color });

			// Starts already at its cell, so movement animations only run when the block's model
			// position later changes.
			return blockEntity.AddComponent(new Transform2D { X = GetBlockPosition(block).X, Y = GetBlockPosition(block).Y, DrawOrder = 10f });
		}
	}
}
