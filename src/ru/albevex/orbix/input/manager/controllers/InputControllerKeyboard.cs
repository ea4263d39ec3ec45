/*
 * Produces pan and zoom events from held keys each frame, using the manager's keyboard speed as
 * the step; the click and absolute-swipe probes stay at the base's None.
 */
using UnityEngine;

namespace ru.albevex.orbix.input.manager.controllers
{
	public class InputControllerKeyboard : InputControllerBase
	{
		/// <summary>
		/// One event carries the swipe, begin and end flags together, so to flag-testing adapters
		/// each held-key frame looks like a press, drag and release at once.
		/// </summary>
		private const InputCommand Command = InputCommand.SwipeDelta | InputCommand.ClickBegin | InputCommand.ClickEnded;

		public InputControllerKeyboard(IInputManager manager) : base(manager)
		{
		}

		protected override InputEvent ProcessSwipeDelta()
		{
			InputEvent result = new InputEvent();
			Vector2 deltaVector = new Vector2();

			// Left and right are exclusive, and A/Left wins when both are held. The vertical keys
			// add the y part, so A+W at speed 0.05 gives (0.05, -0.05).
			if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
			{
				result.Type = Command;
				deltaVector.x = manager.GetKeyboardSpeed();
			}
			else if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
			{
				result.Type = Command;
				deltaVector.x = -manager.GetKeyboardSpeed();
			}

			if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
			{
				result.Type = Command;
				deltaVector.y = -manager.GetKeyboardSpeed();
			}
			else if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
			{
				result.Type = Command;
				deltaVector.y = manager.GetKeyboardSpeed();
			}

			result.Delta = deltaVector;

			return result;
		}

		protected override InputEvent ProcessZoom()
		{
			InputEvent result = new InputEvent();
			Vector2 deltaVector = new Vector2();

			// Q zooms with +speed and E with -speed in x. No stop flag is set, so a pan from the
			// next probe can come in the same frame.
			if(Input.GetKey(KeyCode.Q))
			{
				result.Type = InputCommand.Zoom;
				deltaVector.x = manager.GetKeyboardSpeed();
			}
			else if(Input.GetKey(KeyCode.E))
			{
				result.Type = InputCommand.Zoom;
				deltaVector.x = -manager.GetKeyboardSpeed();
			}

			result.Delta = deltaVector;

			return result;
		}

	}

}
