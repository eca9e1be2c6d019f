namespace PongProject.GameModel.Events
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class GenericListener<T>
	{
		private readonly Action<T> action;

		public GenericListener(Action<T> action)
		{
			this.action = action;
		}

		public void Handle(T ev)
		{
			this.action(ev);
		}
	}

	/// <summary>
	/// Hands each raised event to the listeners of its type, in the order they were added.
	/// </summary>
	public class EventBus
	{
		private readonly List<object> listeners = new List<object>();

		public void AddListener<T>(GenericListener<T> listener)
		{
			this.listeners.Add(listener);
		}

		public void Raise<T>(T ev)
		{
			foreach (var listener in this.listeners.OfType<GenericListener<T>>().ToList())
			{
				listener.Handle(ev);
			}
		}
	}
}
