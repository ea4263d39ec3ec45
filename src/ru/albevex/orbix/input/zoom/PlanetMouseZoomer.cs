/*
 * Mouse-wheel zoom for the planet view. Each zoom event with a nonzero wheel axis adds that value
 * to the zoom, clamped to 0 to 1. It then runs a 0.1 s camera tween that finishes with
 * ElasticZoomComeBack. Begin and end events are ignored.
 */
using IoC;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.managers;
using System;
using UnityEngine;

namespace ru.albevex.orbix.input.zoom
{
	public class PlanetMouseZoomer : BasePlanetZoomer
	{
		protected override void OnZoomBegin(Vector2 zoomDistance)
		{
		}

		protected override void OnZoom(Vector2 zoomDistance)
		{
			float scroll = Input.GetAxis("Mouse ScrollWheel");
			if (Math.Abs(scroll) > 0f)
			{
				currentZoom = Mathf.Clamp(GetCurrentZoom() + scroll, 0, 1);
				tween = OrbixCameraTween.BeginChangeZoom(MainCameraGameObject, 0.1f, this);
				tween.SetOnFinished(ElasticZoomComeBack);
			}
		}

		protected override void OnZoomEnded(Vector2 zoomDistance)
		{
		}

	}
}
