/*
 * Input hub that hands out adapters by type and takes them back. It registers controllers, exposes
 * input tuning values and provides a Listen entry point.
 */
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.input.manager.controllers;

namespace ru.albevex.orbix.input.manager
{
	public interface IInputManager
	{
		T GetAdapter<T>() where T : IAdapter;

		void FreeAdapter(IAdapter adapter);

		void addInputController(IInputController controller);

		float GetKeyboardSpeed();

		float GetMinimalClickMovement();

		float GetCurrentDPI();

		float GetLongClickTime();

		void Listen();
	}
}
