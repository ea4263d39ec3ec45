/*
 * Input adapter with a priority number that processes single input events.
 */
using ru.albevex.orbix.input.manager.controllers;

namespace ru.albevex.orbix.input.manager.adapters
{
	public interface IAdapter
	{
		int GetPriority();

		void ProcessEvent(InputEvent inputEvent);
	}
}
