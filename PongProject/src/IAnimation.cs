/*
 * Time-stepped effect that the scene advances each frame with elapsed time and drops once
 * IsCompleted is true.
 */
namespace PongProject
{
	using System;

	public interface IAnimation
	{
		bool IsCompleted { get; }

		void Update(TimeSpan delta);
	}
}
