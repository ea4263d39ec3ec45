/*
 * Zoom control with set, add and read, an elastic return, LateUpdate, and Initialize and Dispose
 * around an IInputManager.
 */
using ru.albevex.orbix.input.manager;

namespace ru.albevex.orbix.input.zoom
{
	public interface IZoomer
	{
		void SetZoom(float value, bool isTweenBack = false);

		float GetCurrentZoom();

		void LateUpdate();

		void Initialize(IInputManager manager);

		void Dispose();

		void AddZoom(float value);

		void ElasticZoomComeBack();
	}
}
