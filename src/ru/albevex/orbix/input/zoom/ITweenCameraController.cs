/*
 * Zoomer extension that adds a planet center. Its SetZoom repeats IZoomer's signature, so one
 * public method satisfies both.
 */
using UnityEngine;

namespace ru.albevex.orbix.input.zoom
{
	public interface ITweenCameraController : IZoomer
	{
		void SetZoom(float value, bool isTweenBack = false);

		void SetPlanetCenter(Vector3 newPlanetCenter);

		Vector3 PlanetCenter { get; }

		Vector3 GetPlanetCenter05 { get; }

		Vector3 CalculateNewPlanetCenter();
	}
}
