using IoC;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace ru.albevex.orbix.input.zoom
{
	public class PlanetTouchZoomer : BasePlanetZoomer
	{
		private float magnitudeForBegin;
		private float startZoom;
		private float startX;

		private float lastNormalZoom = -10;

		protected override void OnZoomBegin(Vector2 zoomDistance)
		{
			if (!ZoomBeginCheck())
			{
				return;
			}
			// The start values are kept to match the map zoomer but are not read by the pinch
			// below.
			magnitudeForBegin = zoomDistance.x / GetCurrentZoom();

			startX = zoomDistance.x;
			startZoom = GetCurrentZoom();
		}

		private float orthoZoomSpeed = 0.004f;

		protected override void OnZoom(Vector2 zoomDistance)
		{
			if (!ZoomCheck())
			{
				return;
			}
			// Pinch to zoom

			if (Input.touchCount == 2)
			{
				// Store both touches.
				var touchZero = Input.GetTouch(0);
				var touchOne = Input.GetTouch(1);

				// Find the position in the previous frame of each touch.
				var touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				var touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

				// Find the magnitude of the vector (the distance) between the touches in each frame.
				var prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				var touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

				// Find the difference in the distances between each frame.
				var deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
				//  ... change the orthographic size based on the change in distance between the touches.
				AddZoom(-deltaMagnitudeDiff * orthoZoomSpeed);
			}
		}


		protected override void OnZoomEnded(Vector2 zoomDistance)
		{
			if (!ZoomEndedCheck())
			{
				return;
			}
			ElasticZoomComeBack();
		}
	}
}
