/*
 * Holds a normalized zoom from 0 to 1 and turns it into both the main camera's orthographic size
 * and its distance from the current planet centre. Subclasses turn zoom adapter events into zoom
 * changes. Initialize must run first to hook the adapter and planet-load events, and Dispose
 * unhooks the adapter. Starting, checking and ending a zoom go through the build-mode state shared
 * with swipe code. ElasticZoomComeBack tweens an out-of-band zoom back into range.
 */
using IoC;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using System;
using UnityEngine;

namespace ru.albevex.orbix.input.zoom
{
	public abstract class BasePlanetZoomer : IZoomer, ITweenCameraController
	{
		protected abstract void OnZoom(Vector2 zoomDistance);
		protected abstract void OnZoomBegin(Vector2 zoomDistance);
		protected abstract void OnZoomEnded(Vector2 zoomDistance);

		private const float planetRadius = 952f;
		private const float maxCameraOrtho = 1650;
		private const float minCameraOrtho = 450;
		private const float elasticBackCameraOrtho = 600;
		private const float elasticBackCameraOrthoMax = 1600;
		private const float maxPosY = 1200f;
		private const float minPosY = 0.0f;

		private Vector3 firstPlanetCenter = PlanetType.MAIN.GetCenter();

		private Vector3 secondPlanetCenter = PlanetType.MOON.GetCenter();

		private Vector3 touchDownPosition = new Vector3();
		protected Vector3 screenBeginTouchPos = new Vector3();

		protected IInputManager inputManager;
		protected ZoomAdapter zoomAdapter;

		[Inject]
		public BuildModeStateManager BuildModeStateManager { get; set; }

		[Inject]
		public IGameManager GameManager { private get; set; }

		private Vector3 mPlanetCenter;
		public Vector3 PlanetCenter
		{
			get { return mPlanetCenter; }
			protected set { mPlanetCenter = value; }
		}

		protected float currentZoom;
		public float GetCurrentZoom()
		{
			return currentZoom;
		}

		protected GameObject MainCameraGameObject
		{
			get
			{
				return MainCamera.gameObject;
			}
		}

		public Transform MainCameraTransform
		{
			get
			{
				return MainCamera.transform;
			}
		}

		public Camera MainCamera
		{
			get
			{
				return Camera.main;
			}
		}

		/// <summary>
		/// Camera offset from the planet centre before rotation is 1200 × zoom on y and 100 back on
		/// z. Zoom 0.5 gives (0,600,-100).
		/// </summary>
		public Vector3 GetZoomZeroPos
		{
			get
			{
				return new Vector3(0f, maxPosY * GetCurrentZoom(), -100f);
			}
		}

		/// <summary>
		/// Picks the known centre nearest PlanetCenter, comparing only x and y. A tie picks the
		/// second centre, and CalculateNewPlanetCenter returns whichever centre this does not pick.
		/// </summary>
		private Vector3 GetCurrentPlanetCenter()
		{
			var dist1 = Vector2.Distance(PlanetCenter, firstPlanetCenter);
			var dist2 = Vector2.Distance(PlanetCenter, secondPlanetCenter);
			return dist1 < dist2 ? firstPlanetCenter : secondPlanetCenter;
		}

		public Vector3 CalculateNewPlanetCenter()
		{
			// calc new planet center after full swipe
			var dist1 = Vector2.Distance(PlanetCenter, firstPlanetCenter);
			var dist2 = Vector2.Distance(PlanetCenter, secondPlanetCenter);
			return dist1 < dist2 ? secondPlanetCenter : firstPlanetCenter;
		}

		/// <summary>
		/// Reads Camera.main directly: size 1650 gives 0, 1050 gives 0.5 and 450 gives 1. Sizes
		/// outside the range are clamped.
		/// </summary>
		public static float GetCurrentZoomNormal
		{
			get
			{
				return Mathf.InverseLerp(maxCameraOrtho, minCameraOrtho, Camera.main.orthographicSize);
			}
		}

		/// <summary>
		/// Zoom 0 maps to size 1650 and zoom 1 to 450. The camera is also placed at the rotated
		/// offset from PlanetCenter, so position and size change together here.
		/// </summary>
		public void SetZoom(float value, bool isTweenBack = false)
		{
			currentZoom = Mathf.Clamp(value, 0, 1);

			MainCameraTransform.localPosition = MainCameraTransform.localRotation*GetZoomZeroPos + PlanetCenter;
			MainCamera.orthographicSize = Mathf.Lerp(maxCameraOrtho, minCameraOrtho, GetCurrentZoom());

			if (isTweenBack)
			{
				ElasticZoomComeBack();
			}
		}

		/// <summary>
		/// Lerp clamps its parameter, so the round trip through size gives a clamped sum. Example:
		/// zoom 0.9 plus 0.3 gives size 450, which is zoom 1.
		/// </summary>
		public void AddZoom(float value)
		{
			var normZoom = Mathf.Lerp(maxCameraOrtho, minCameraOrtho, GetCurrentZoom() + value);
			normZoom = Mathf.InverseLerp(maxCameraOrtho, minCameraOrtho, normZoom);
			SetZoom(normZoom);
		}

		/// <summary>
		/// Re-applying the current zoom moves the camera onto the new centre.
		/// </summary>
		public void SetPlanetCenter(Vector3 newPlanetCenter)
		{
			PlanetCenter = newPlanetCenter;
			SetZoom(GetCurrentZoom());
		}

		/// <summary>
		/// Below zoom 0.5 the point slides toward the other planet. At zoom 0 it lies 49% of the
		/// way there, at 0.25 about 24.5%, and from 0.5 up it is the nearest centre.
		/// </summary>
		public Vector3 GetPlanetCenter05
		{
			get
			{
				if (GetCurrentZoom() >= 0 && GetCurrentZoom() < 0.5f)
				{
					var interpolateCoef = GetCurrentZoom() * 2f;
					return Vector3.Lerp(Vector3.Lerp(GetCurrentPlanetCenter(), CalculateNewPlanetCenter(), 0.49f), GetCurrentPlanetCenter(), interpolateCoef);
				}
				return GetCurrentPlanetCenter();
			}
		}

		/// <summary>
		/// Ortho 600 is zoom 0.875 and 1600 is about 0.042. A zoom outside that band is set to the
		/// limit, and a 0.3 s camera tween starts.
		/// </summary>
		public void ElasticZoomComeBack()
		{
			var minZoomNorm = Mathf.InverseLerp(maxCameraOrtho, minCameraOrtho, elasticBackCameraOrtho);
			if (GetCurrentZoom() > minZoomNorm)
			{
				currentZoom = minZoomNorm;
				OrbixCameraTween.BeginChangeZoom(MainCameraGameObject, 0.3f, this);
			}
			minZoomNorm = Mathf.InverseLerp(maxCameraOrtho, minCameraOrtho, elasticBackCameraOrthoMax);
			if (GetCurrentZoom() < minZoomNorm)
			{
				currentZoom = minZoomNorm;
				OrbixCameraTween.BeginChangeZoom(MainCameraGameObject, 0.3f, this);
			}
		}

		protected OrbixCameraTween tween;

		public void LateUpdate()
		{
		}

		/// <summary>
		/// SetPlanetCenter re-applies the 0.5 zoom at the first centre. Dispose later unhooks and
		/// frees the adapter taken here.
		/// </summary>
		public void Initialize(IInputManager manager)
		{
			SetZoom(0.5f);
			SetPlanetCenter(firstPlanetCenter);
			inputManager = manager;
			zoomAdapter = manager.GetAdapter<ZoomAdapter>();

			zoomAdapter.OnZoomEnded += OnZoomEnded;
			zoomAdapter.OnZoom += OnZoom;
			zoomAdapter.OnZoomBegin += OnZoomBegin;

			GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
			GameManager.OnBeforePlanetLoaded += OnBeforePlanetLoaded;
		}

		/// <summary>
		/// After a planet loads, zoom becomes 0.7 with a 0.7 s tween. Before loading, it snaps to
		/// 0.5 without a tween.
		/// </summary>
		private void OnAfterPlanetLoaded()
		{
			currentZoom = 0.7f;
			OrbixCameraTween.BeginChangeZoom(MainCameraGameObject, 0.7f, this);
		}

		private void OnBeforePlanetLoaded()
		{
			SetZoom(0.5f);
		}

		public void Dispose()
		{
			zoomAdapter.OnZoomEnded -= OnZoomEnded;
			zoomAdapter.OnZoom -= OnZoom;
			zoomAdapter.OnZoomBegin -= OnZoomBegin;
			inputManager.FreeAdapter(zoomAdapter);
			zoomAdapter = null;
		}

		/// <summary>
		/// Zoom events act only while Zooming is held.
		/// </summary>
		protected virtual Boolean ZoomCheck()
		{
			return BuildModeStateManager.GetState() == BuildModeState.Zooming;
		}

		/// <summary>
		/// Zoom may start only from Building or Swap and never on the clan-war map, and starting it
		/// takes the shared build-mode state.
		/// </summary>
		protected virtual Boolean ZoomBeginCheck()
		{
			var ans = (BuildModeStateManager.GetState() == BuildModeState.Building ||
				   BuildModeStateManager.GetState() == BuildModeState.Swap)
				   && GameManager.GetCurrentState() != GameState.ClanWarsMap;

			if (ans)
			{
				BuildModeStateManager.SetState(BuildModeState.Zooming);
			}

			return ans;
		}

		protected virtual Boolean ZoomEndedCheck()
		{
			var ans = BuildModeStateManager.GetState() == BuildModeState.Zooming;
			if (ans)
			{
				BuildModeStateManager.BackToDefault();
			}
			return ans;
		}
	}
}
