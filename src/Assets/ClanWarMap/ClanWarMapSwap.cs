/*
 * Lets a swipe drag the camera across the clan-war map, keeps it moving on momentum after release,
 * and keeps its view inside the bounds of fullscreenObject. Swipe events from the rotation adapter
 * are handled only in the ClanWarsMap game state while the component is active and enabled. A
 * swipe begin claims the shared Swap build-mode state and records where the drag starts. Each
 * swipe moves targetOffset and builds momentum. LateUpdate springs the camera toward targetOffset
 * while pressed, glides on momentum after release, and then clamps with CheckOffset, which
 * ClanWarMapZoomer also calls.
 */
using System;
using IoC;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace Assets.ClanWarMap
{
	public class ClanWarMapSwap : MonoBehaviour
	{
		#region Publics

		[Inject]
		public IInputManager InputManager { private get; set; }

		[Inject]
		public IGameManager GameManager { private get; set; }

		public Transform target { get { return camera.transform; } }
		public RotationAdapter rotationAdapter;
		public Camera camera;

		public UIWidget fullscreenObject;
		#endregion

		#region Privates
		
		/// <summary>
		/// oldSwipePos holds the last swipe position received, so each OnSwipe can take the
		/// difference. targetOffset is the local position the camera springs to while pressed.
		/// </summary>
		private Vector3 oldSwipePos = new Vector3();
		private Vector3 targetOffset = new Vector3();
		
		[Inject]
		public BuildModeStateManager BuildModeStateManager { get; set; }

		private Vector3 mMomentum = Vector3.zero;
		public float momentumAmount = 35f;
		
		private Vector3 mScroll = Vector3.zero;
		
		/// <summary>
		/// True from a claimed swipe begin until swipe end, and chooses between follow and glide in
		/// LateUpdate.
		/// </summary>
		private Boolean mPressed = false;
		protected Boolean SwapCheck()
		{
			return BuildModeStateManager.GetState() == BuildModeState.Swap;
		}

		/// <summary>
		/// Claims Swap unless a map zoom holds ZoomingMap. ClanWarMapZoomer refuses to begin while
		/// Swap is held, so the two gestures exclude each other.
		/// </summary>
		protected Boolean SwapBeginCheck()
		{
			var ans = BuildModeStateManager.GetState() != BuildModeState.ZoomingMap;
			if (ans)
			{
				BuildModeStateManager.SetState(BuildModeState.Swap);
			}
			return ans;
		}

		/// <summary>
		/// Returns to default only if Swap is still held, so ending a swipe leaves another
		/// gesture's state alone.
		/// </summary>
		protected Boolean SwapEndedCheck()
		{
			var ans = BuildModeStateManager.GetState() == BuildModeState.Swap;
			if (ans)
			{
				BuildModeStateManager.BackToDefault();
			}
			return ans;
		}
		
		private Vector3 mTargetPos = new Vector3();

		#endregion

		#region Unity API
		public void OnEnable()
		{
			// Injection must run first, because it sets the InputManager used on the next line.
			MonoInjection.Inject(this);
			this.rotationAdapter = InputManager.GetAdapter<RotationAdapter>();
			rotationAdapter.OnSwipeBegin += OnSwipeBegin;
			rotationAdapter.OnSwipe += OnSwipe;
			rotationAdapter.OnSwipeEnd += OnSwipeEnd;
		}

		public void OnDisable()
		{
			this.rotationAdapter = InputManager.GetAdapter<RotationAdapter>();
			rotationAdapter.OnSwipeBegin -= OnSwipeBegin;
			rotationAdapter.OnSwipe -= OnSwipe;
			rotationAdapter.OnSwipeEnd -= OnSwipeEnd;
		}

		public void OnSwipeBegin(Vector2 vector2)
		{
			if (GameManager.GetCurrentState() != GameState.ClanWarsMap)
			{
				return;
			}

			if (!gameObject.activeInHierarchy || !enabled)
			{
				return;
			}

			if (!SwapBeginCheck())
			{
				return;
			}

			targetOffset = camera.transform.localPosition;
			oldSwipePos = vector2;
			mPressed = true;
		}

		public void OnSwipe(Vector2 swipeDelta)
		{
			if (GameManager.GetCurrentState() != GameState.ClanWarsMap)
			{
				return;
			}

			if (!gameObject.activeInHierarchy || !enabled)
			{
				return;
			}

			if (!SwapCheck())
			{
				return;
			}

			// The argument is treated as the current swipe position, and the move is its change
			// since the last call. Example: last (100,200) and now (110,195) give (10,-5). With
			// orthographic size 0.5 and pixel adjustment 1, targetOffset shifts by (-5,2.5),
			// opposite to the finger.
			var delta = new Vector3(swipeDelta.x - oldSwipePos.x, swipeDelta.y - oldSwipePos.y);
			targetOffset += delta * -camera.orthographicSize * UIRoot.GetPixelSizeAdjustment(gameObject);

			// Each step adds 0.35 × the target's move for the default momentumAmount 35, blended
			// 67 % in to smooth out frame spikes.
			mMomentum = Vector3.Lerp(mMomentum, mMomentum + delta * (-camera.orthographicSize * UIRoot.GetPixelSizeAdjustment(gameObject) * 0.01f * momentumAmount), 0.67f);

			oldSwipePos = swipeDelta;
		}

		public void OnSwipeEnd()
		{
			if (GameManager.GetCurrentState() != GameState.ClanWarsMap)
			{
				return;
			}

			if (!gameObject.activeInHierarchy || !enabled)
			{
				return;
			}
			// With the stored position the move is zero, so targetOffset and momentum stay as they
			// are.
			OnSwipe(oldSwipePos);
			mPressed = false;
			SwapEndedCheck();
		}

		private void Move(Vector3 worldDelta)
		{
			target.localPosition += worldDelta;
		}

		private void LateUpdate()
		{
			if (target == null)
			{
				return;
			}

			var dt = RealTime.deltaTime;

			mMomentum -= mScroll;
			mScroll = NGUIMath.SpringLerp(mScroll, Vector3.zero, 10f, dt);

			if (!mPressed)
			{
				// Below 0.0001 the glide is over, and the frame also skips CheckOffset.
				if (mMomentum.magnitude < 0.0001f)
				{
					return;
				}

				// Apply the dampening
				Move(NGUIMath.SpringDampen(ref mMomentum, 3f, dt));
				// Dampen the momentum
				NGUIMath.SpringDampen(ref mMomentum, 3f, dt);
			}
			else
			{
				// While pressed, the camera springs fast toward targetOffset and momentum is
				// damped hard, so only recent motion carries on after release.
				camera.transform.localPosition = NGUIMath.SpringLerp(camera.transform.localPosition, targetOffset, 100f, RealTime.deltaTime);
				NGUIMath.SpringDampen(ref mMomentum, 19f, dt);
			}
			CheckOffset();
		}

		private float springDampenStep = 5f;
		/// <summary>
		/// Moves the view's lower-left and upper-right corners into the parent's space and pushes
		/// the camera back by any overshoot past a box of fullscreenObject's size centred on the
		/// parent origin. Example: width 2000 gives x bounds of ±1000, so a lower-left x of -1100
		/// moves the camera by +100.
		/// </summary>
		public void CheckOffset()
		{
			var localPos = camera.transform.localPosition;
			var downleft = camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
			var upright = camera.ViewportToWorldPoint(new Vector3(1, 1, 0));

			var screenDownLeft = transform.parent.InverseTransformPoint(downleft);
			var screenUpRight = transform.parent.InverseTransformPoint(upright);
			var right = new Vector3(-fullscreenObject.width / 2, -fullscreenObject.height / 2);
			var left = new Vector3(fullscreenObject.width / 2, fullscreenObject.height / 2);
			if (screenDownLeft.x < right.x)
			{
				localPos.x += Mathf.Abs(right.x - screenDownLeft.x);
			}
			if (screenDownLeft.y < right.y)
			{
				localPos.y += Mathf.Abs(right.y - screenDownLeft.y);
			}
			if (screenUpRight.x > left.x)
			{
				localPos.x -= Mathf.Abs(screenUpRight.x - left.x);
			}
			if (screenUpRight.y > left.y)
			{
				localPos.y -= Mathf.Abs(screenUpRight.y - left.y);
			}
			camera.transform.localPosition = localPos;
		}

		#endregion
	}
}
