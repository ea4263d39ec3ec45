/*
 * Shows and hides a loading overlay by sliding a set of LoaderInformer objects across the screen
 * in a coroutine. Initialize sizes the informers to the screen aspect and snaps them to their
 * resting point. StartLoading turns on the camera, panel and informers and animates them in.
 * StopLoading plays a transition sound, animates them out, then turns everything off. Both share
 * timeElapsed, maxTime and currentAnimType, and GUI blocking through MainMenuController is set
 * when a move begins and released only after a stop finishes.
 */
using IoC;
using UnityEngine;
using System.Collections;
using Assets.Common;
using Assets.Common.Extensions;

namespace Assets.Loader
{
	public class LoaderService : MonoBehaviour, ILoaderService
	{
		private enum AnimType
		{
			None,
			StartLoading,
			StopLoading,
		}

		[Inject]
		public ISoundManager SoundManager { private get; set; }

		/// <summary>
		/// Set by FastMove and again when Move begins; a repeated request of the same kind calls
		/// back at once, even while the earlier animation is still playing.
		/// </summary>
		private AnimType currentAnimType = AnimType.None;

		private Camera loadCamera;

		private UIPanel loadUIPanel;

		public UILabel loadingLbl;

		protected MainMenuController mmController
		{
			get { return MainMenuController.Instance; }
		}

		private void Awake()
		{
			// Cached once here; FastMove and Move both read loadCamera, so Awake must have run
			// before Initialize.
			loadCamera = GetComponent<Camera>();
			loadUIPanel = GetComponent<UIPanel>();
		}

		private void SetEnabledComponents(bool val)
		{
			loadCamera.enabled = val;
			loadUIPanel.enabled = val;
		}

		void Start()
		{
			// SoundManager is filled only by this injection, so it has no value until Start has
			// run.
			MonoInjection.Inject(this);
		}

		/// <summary>
		/// Aspect ratio at which informers keep their authored scale.
		/// </summary>
		private const float DefaultAspect = 1.6f;
		public LoaderInformer[] informers;
		private float maxTime;
		private float timeElapsed;
		private int countDot;

		private bool IsInitialized { get; set; }


		public void Initialize()
		{
			if (IsInitialized)
				return;
			IsInitialized = true;
			transform.position = new Vector3(0f, 0f, -20f);

			// maxTime becomes the longest informer time and bounds every Move; with no informers
			// it stays -1.
			maxTime = -1f;
			foreach (LoaderInformer info in informers)
			{
				if (info.time > maxTime)
					maxTime = info.time;
			}

			// Example: a 1920x1080 screen has aspect 1.78, so factor is about 1.11 and informers
			// grow by about 11%; at 1.6 they keep scale 1.
			float currentAspect = (float) Screen.width/(float) Screen.height;
			float factor = currentAspect/DefaultAspect;
			foreach (LoaderInformer info in informers)
			{
				info.transform.localScale = new Vector3(factor, factor, 1);
			}
			FastMove(false);
		}

		public void StartLoading(System.Action callback = null)
		{
			if (!IsInitialized)
				Initialize();
			if (currentAnimType == AnimType.StartLoading)
			{
				callback.TryCall();
				return;
			}
			if (informers.Length <= 0)
			{
				callback.TryCall();
				return;
			}
			// Snaps informers to movement.x, where the move-in starts, so each start begins from
			// the same spot even if a stop was cut short.
			FastMove(false);

			foreach (LoaderInformer info in informers)
			{
				info.gameObject.SetActive(true);
			}
			SetEnabledComponents(true);
			// Cancels any running Move; that move's callback is never called.
			StopAllCoroutines();
			StartCoroutine(Move(true, () =>
			{
				callback.TryCall();
			}));
		}

		public void StopLoading(System.Action callback = null)
		{
			if (!IsInitialized)
				Initialize();
			if (currentAnimType == AnimType.StopLoading)
			{
				callback.TryCall();
				return;
			}
			// The sound plays before the empty check, so it is heard even when there is nothing to
			// animate.
			SoundManager.PlayOnce(SoundTrigger.Screen_Transition_End, true);
			if (informers.Length <= 0)
			{
				callback.TryCall();
				return;
			}
			// Snaps informers to movement.y, the end of the move-in, so hiding always starts from
			// the fully shown position.
			FastMove(true);
			StopAllCoroutines();
			StartCoroutine(Move(false, () =>
			{
				// Informers are deactivated and the camera and panel disabled only after the
				// move-out has played, just before the caller's callback.
				foreach (LoaderInformer info in informers)
				{
					info.gameObject.SetActive(false);
				}
				SetEnabledComponents(false);
				callback.TryCall();
			}));
		}

		private IEnumerator Move(bool isStart, System.Action callback)
		{
			if (mmController != null)
			{
				mmController.SetBlockGui(true);
			}
			currentAnimType = isStart ? AnimType.StartLoading : AnimType.StopLoading;

			// These six waits hold the animation for six rendered frames after the GUI block and
			// state change.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			loadingLbl.text = "Loading.";
			countDot = 0;

			if (maxTime - timeElapsed > 0)
				yield return new WaitForSeconds(maxTime - timeElapsed);
			timeElapsed = 0f;
			float time = maxTime;

			// Screen corners in world space; a fraction x places an informer at zeroPoint + x*size
			// on both axes. With the default movement (-0.5, 0.5), a start move runs diagonally
			// from half a screen beyond the bottom-left corner to the screen centre.
			Vector3 zeroPoint = loadCamera.ScreenToWorldPoint(Vector3.zero);
			Vector3 onePoint = loadCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
			Vector3 size = onePoint - zeroPoint;
			// Runs until timeElapsed passes maxTime; informers with a shorter time stop early
			// because SmoothStep clamps its fraction to 1.
			while (timeElapsed <= time)
			{
				foreach (LoaderInformer info in informers)
				{
					float x = info.Step(isStart, timeElapsed);
					info.transform.position = new Vector3(zeroPoint.x + x * size.x, zeroPoint.y + x * size.y, info.transform.position.z);
				}
				timeElapsed += Time.deltaTime;
				yield return new WaitForEndOfFrame();
				// dot
				if (countDot < 16)
				{
					// A dot is added every fourth frame, so after 16 frames the label shows five
					// dots, and the next frame resets it. Alpha fades in on start and out on stop,
					// but is not updated on the reset frame.
					countDot++;
					if (countDot % 4 == 0) loadingLbl.text += ".";
					Color color = loadingLbl.color;
					color.a = isStart ? Mathf.Lerp(0f, 1f, timeElapsed / time) : Mathf.Lerp(1f, 0f, timeElapsed / time);
					loadingLbl.color = color;
				}
				else
				{
					loadingLbl.text = "Loading.";
					countDot = 0;
				}
			}
			// The callback runs before the GUI is unblocked, and only a stop unblocks it, so after
			// a start the GUI stays blocked until a stop completes.
			callback.TryCall();
			if (!isStart && mmController != null)
			{
				mmController.SetBlockGui(false);
			}
		}

		/// <summary>
		/// Jumps straight to the final frame of the start (true) or stop (false) animation: Step at
		/// maxTime returns each curve's end value, and timeElapsed is set to match.
		/// </summary>
		private void FastMove(bool isStart)
		{
			currentAnimType = isStart ? AnimType.StartLoading : AnimType.StopLoading;
			Vector3 zeroPoint = loadCamera.ScreenToWorldPoint(Vector3.zero);
			Vector3 onePoint = loadCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
			Vector3 size = onePoint - zeroPoint;
			foreach (LoaderInformer info in informers)
			{
				float x = info.Step(isStart, maxTime);
				info.transform.position = new Vector3(zeroPoint.x + x * size.x, zeroPoint.y + x * size.y, info.transform.position.z);
			}
			timeElapsed = maxTime;
		}
	}
}
