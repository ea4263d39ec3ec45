/*
 * Pinch-zooms the clan-war map by changing uiCamera's orthographic size, from 1.0 at zoom 0 down
 * to 0.4 at zoom 1. Events act only in the ClanWarsMap game state while the component is active
 * and enabled. A zoom begin claims the ZoomingMap build-mode state unless a swipe holds Swap.
 * Later events act only while that state is held. After each change Swaper.CheckOffset keeps the
 * view in bounds, and a zoom that ends outside its band tweens back.
 */
using System;
using Assets.ClanWarMap;
using IoC;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace ru.albevex.orbix.input.zoom
{
	public class ClanWarMapZoomer : MonoBehaviour, ISetZoom
	{

		
		#region Publics

		public ClanWarMapSwap Swaper;

		[Inject]
		public IInputManager InputManager { private get; set; }

		[Inject]
		public IGameManager GameManager { private get; set; }

		/// <summary>
		/// Each OnEnable resets to this zoom, and 0.5 gives ortho size 0.7.
		/// </summary>
		public static float START_ZOOM = 0.5f;
		
		public Camera uiCamera;
		
		#endregion

		#region Privates

		[Inject]
		public BuildModeStateManager BuildModeStateManager { get; set; }

		private const float maxCameraOrtho = 1.0f;
		private const float minCameraOrtho = 0.4f;
		private const float elasticBackCameraOrtho = 0.9f;
		private const float elasticBackCameraOrthoMax = 0.5f;

		private Vector3 touchDownPosition = new Vector3();

		protected ZoomAdapter zoomAdapter;

		private Vector3 mPlanetCenter;
		public Vector3 PlanetCenter
		{
			get;
			private set;
		}

		protected float currentZoom;
		public float GetCurrentZoom()
		{
			return currentZoom;
		}

		/// <summary>
		/// Only uiCamera's size changes here, and its position is left to Swaper.
		/// </summary>
		public void SetZoom(float value)
		{
			currentZoom = Mathf.Clamp(value, 0, 1);

			uiCamera.orthographicSize = Mathf.Lerp(maxCameraOrtho, minCameraOrtho, GetCurrentZoom());
		}

		public Vector3 GetPlanetCenter05 { get; private set; }

		public void OnEnable()
		{
			MonoInjection.Inject(this);
			SetZoom(START_ZOOM);
			zoomAdapter = InputManager.GetAdapter<ZoomAdapter>();

			zoomAdapter.OnZoomEnded += OnZoomEnded;
			zoomAdapter.OnZoom += OnZoom;
			zoomAdapter.OnZoomBegin += OnZoomBegin;
		}

		public void OnDisable()
		{
			zoomAdapter.OnZoomEnded -= OnZoomEnded;
			zoomAdapter.OnZoom -= OnZoom;
			zoomAdapter.OnZoomBegin -= OnZoomBegin;
			InputManager.FreeAdapter(zoomAdapter);
			zoomAdapter = null;
		}

		/// <summary>
		/// Stores the pinch width and zoom at the start, so that OnZoom can scale later widths
		/// against them.
		/// </summary>
		protected void OnZoomBegin(Vector2 zoomDistance)
		{
			if (GameManager.GetCurrentState() == GameState.ClanWarsMap)
			{
				if (!gameObject.activeInHierarchy || !enabled)
				{
					return;
				}
				if (!ZoomBeginCheck())
				{
					return;
				}
				magnitudeForBegin = zoomDistance.x / GetCurrentZoom();

				startX = zoomDistance.x;
				startZoom = GetCurrentZoom();
			}
		}

		
		private float magnitudeForBegin;
		private float startZoom;
		private float startX;

		protected void OnZoom(Vector2 zoomDistance)
		{
			if (GameManager.GetCurrentState() == GameState.ClanWarsMap)
			{

				if (!gameObject.activeInHierarchy || !enabled)
				{
					return;
				}
				if (!ZoomCheck())
				{
					return;
				}
				// Zoom follows where the pinch width falls between 40 px and the screen width,
				// scaled so the start width maps to the start zoom. Example: screen 1040 and start
				// width 540 at zoom 0.5, then width 740, give 0.7. Results of 0.05 or less are
				// dropped and the last zoom kept.
				var zoomChange = (zoomDistance.x / magnitudeForBegin);
				var scrWidth = Screen.width;
				var offset = 40f;
				var magnit = zoomDistance.x;
				zoomChange = Mathf.InverseLerp(offset, scrWidth, magnit);
				zoomChange *= startZoom / Mathf.InverseLerp(offset, scrWidth, startX);
				if (zoomChange > 0.05f)
				{
					currentZoom = zoomChange;
				}
				currentZoom = Mathf.Clamp(currentZoom, 0f, 1f);
				// lastNormalZoom starts at -10, so the first value is always applied. Unchanged
				// values skip SetZoom.
				if (lastNormalZoom != currentZoom)
				{
					SetZoom(currentZoom);
					lastNormalZoom = currentZoom;
				}
				// A smaller ortho size narrows the view, so the bounds are checked again.
				Swaper.CheckOffset();
			}
		}

		private float lastNormalZoom = -10;

		protected void OnZoomEnded(Vector2 zoomDistance)
		{
			if (GameManager.GetCurrentState() == GameState.ClanWarsMap)
			{
				if (!gameObject.activeInHierarchy || !enabled)
				{
					return;
				}
				// The elastic return runs only if more than one touch is still down when the zoom
				// ends.
				if (Input.touchCount > 1)
				{
					ElasticZoomComeBack();
				}

				ZoomEndedCheck();
			}
		}

		/// <summary>
		/// Ortho 0.5 is zoom about 0.833 and 0.9 is about 0.167. A zoom outside that band tweens
		/// uiCamera over 0.3 s to the nearer limit.
		/// </summary>
		protected void ElasticZoomComeBack()
		{
			var minZoomNorm = Mathf.InverseLerp(maxCameraOrtho, minCameraOrtho, elasticBackCameraOrthoMax);
			if (GetCurrentZoom() > minZoomNorm)
			{
				TweenCameraOrtho.Begin(this, uiCamera, 0.3f, GetCurrentZoom(), minZoomNorm);
			}
			else
			{
				minZoomNorm = Mathf.InverseLerp(maxCameraOrtho, minCameraOrtho, elasticBackCameraOrtho);
				if (GetCurrentZoom() < minZoomNorm)
				{
					TweenCameraOrtho.Begin(this, uiCamera, 0.3f, GetCurrentZoom(), minZoomNorm);
				}
			}
		}

		protected virtual Boolean ZoomCheck()
		{
			return BuildModeStateManager.GetState() == BuildModeState.ZoomingMap;
		}

		/// <summary>
		/// Claims ZoomingMap unless a swipe holds Swap.
		/// </summary>
		protected virtual Boolean ZoomBeginCheck()
		{
			var ans = BuildModeStateManager.GetState() != BuildModeState.Swap;
			if (ans)
			{
				BuildModeStateManager.SetState(BuildModeState.ZoomingMap);
			}
			return ans;
		}

		protected virtual Boolean ZoomEndedCheck()
		{
			var ans = BuildModeStateManager.GetState() == BuildModeState.ZoomingMap;
			if (ans)
			{
				BuildModeStateManager.BackToDefault();
			}
			return ans;
		}
		#endregion
	}
}
