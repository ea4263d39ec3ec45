/*
 * Input source that returns a list of InputEvent from ProcessEvent.
 */
using System.Collections.Generic;

namespace ru.albevex.orbix.input.manager.controllers
{
	public interface IInputController
	{
		List<InputEvent> ProcessEvent();
	}
}
