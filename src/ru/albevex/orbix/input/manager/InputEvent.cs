/*
 * Carries one input command, possibly several flags at once, with a vector payload and a flag
 * telling the controller that produced it to stop checking further input that frame.
 */
using UnityEngine;

namespace ru.albevex.orbix.input.manager
{
	public struct InputEvent
	{
		public InputEvent(InputCommand type) : this() 
		{
			Type = type;
		}

		public InputEvent( InputCommand type, Vector2 delta, bool stopNextProcess = false ) : this()
		{
		    Delta = delta;
			Type = type;
		    StopProcessNextEvetns = stopNextProcess;
		}

		public InputCommand Type { get; set; }


		public Vector2 Delta { get; set; }


	    public bool StopProcessNextEvetns { get; set; }

	    /// <summary>
	    /// A default-constructed event is None; controllers return it to mean nothing happened, and
	    /// the base controller drops it.
	    /// </summary>
	    public bool IsNone
		{
			get
			{
				return Type == InputCommand.None;
			}
		}

		public override string ToString()
		{
			return string.Format("[InputEvent] {0} :: {1}", Type, Delta);
		}
	}
}
