/*
 * Animates experience star sprites in two phases: each star fades in while moving from a source
 * point to its own offset, then flies to local position zero while fading out. OnEnable schedules
 * both phases as delayed coroutines over the Star list. Each finished flight calls StarArrive.
 * After the last arrival, StarArrive resets the counter, disables the component and clears the
 * player's exp-animation flag. The source point is a player transform when one is set, otherwise a
 * stored position mapped between cameras.
 */
using System.Collections;
using System.Collections.Generic;
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
	/// <summary>
	/// Аниматор летящих звёздочек опыта
	/// </summary>
    public class ExpStarAnim : MonoBehaviour
    {
		public List <GameObject>Star;

        /// <summary>
        /// Number of flights finished in the current run; StarArrive hides Star[arriveStarCount],
        /// so stars are hidden in list order.
        /// </summary>
        protected int arriveStarCount;

        public float pauseStart;
        public float pauseShow;
        public float pauseShowFly;
        public float pauseFly;
        public float timeShow;
        public float timeFly;
        protected EventDelegate starArriveEvent;


        public List<Vector3> starShowPos;


        protected RootContext rootContext
        {
            get
            {
                return RootModel.instance.rootContext;
            }
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void StarArrive()
        {
			Star[arriveStarCount].GetComponent<UISprite> ().enabled = false;
			arriveStarCount++;

			if (arriveStarCount >= Star.Count) {
				arriveStarCount = 0;
				this.enabled = false;
				rootContext.Player.ShowAddExpAnim = false;
			}
        }


        void OnEnable()
        {
            {
				float startDelay = pauseStart;
				for (int t = 0; t < Star.Count; t++)
				{
					
					StartCoroutine(ShowStar(Star[t],t, startDelay));

					// Only the first two gaps add pauseShow; e.g. four stars, pauseStart 0 and
					// pauseShow 0.2 show at 0, 0.2, 0.4 and 0.4.
					if (t <= 1)
					{
						startDelay += pauseShow;
					}
				}

				startDelay += pauseShowFly;

				for (int t = 0; t < Star.Count; t++)
				{
					StartCoroutine(Fly(Star[t],startDelay));
					// Gaps between flights shrink: pauseFly/2, then /3, /4 and so on.
					startDelay += pauseFly / (2+t);
				}
            }
        }

		private Vector3 GetVectorByPos(GameObject star, int starIndex, float delay)
		{
            Vector3 StarPos = rootContext.Player.StarFromPos;
            Camera uiCamera = GameCamera.Instance.Camera;
            Camera globalCamera = gameObject.GetComponentInParent<Camera>();
            // Maps the stored world position through the UI camera's viewport into the camera
            // found among this object's parents, with z flattened.
            Vector3 uiVector = uiCamera.WorldToViewportPoint(StarPos);
            Vector3 globalVector = globalCamera.ViewportToWorldPoint(uiVector);
            globalVector.z = 0;
            return globalVector;
		}

		private Vector3 GetVectorByTransform(GameObject star, int starIndex, float delay)
		{
			return rootContext.Player.StarFromPosTransform.position;
		}
			

        private IEnumerator ShowStar(GameObject star, int starIndex, float delay)
        {
			yield return new WaitForSeconds(delay);
			Vector3 globalVector;
			if(rootContext.Player.StarFromPosTransform != null){
				globalVector = GetVectorByTransform(star, starIndex, delay);
			} else {
				globalVector = GetVectorByPos(star, starIndex, delay);
			}
            

            TweenPosition tweener = star.GetComponent<TweenPosition>();
            tweener.from = transform.parent.InverseTransformPoint(globalVector);
            tweener.from[2] = 0;
			tweener.to = tweener.from + starShowPos[starIndex];
            tweener.to[2] = 0;
            // Removes StarArrive left by an earlier fly phase, so the show tween is not counted as
            // an arrival.
            tweener.onFinished.Clear();
			tweener.duration = timeShow;

			TweenAlpha tweenerAlpha = star.GetComponent<TweenAlpha>();
			tweenerAlpha.duration = timeShow;
			tweenerAlpha.from = 0;
			tweenerAlpha.to = 1;

			tweener.ResetToBeginning();
			tweenerAlpha.ResetToBeginning();
			tweenerAlpha.PlayForward();
			tweener.PlayForward();

			star.GetComponent<UISprite>().enabled = true;
        }


        private IEnumerator Fly(GameObject star, float delay)
        {
            yield return new WaitForSeconds(delay);

			TweenAlpha tweenerAlpha = star.GetComponent<TweenAlpha>();
			tweenerAlpha.ResetToBeginning();
			// The fade ends at 70% of the flight, before the star stops moving.
			tweenerAlpha.duration = timeFly * 0.7f;
			tweenerAlpha.from = 1;
			tweenerAlpha.to = 0;

            TweenPosition tweener = star.GetComponent<TweenPosition>();
            tweener.from = star.transform.localPosition;
            tweener.from[2] = 0;
            tweener.to = new Vector3(0, 0, 0);
			tweener.duration = timeFly;

            tweener.ResetToBeginning();
            tweener.AddOnFinished(new EventDelegate.Callback(StarArrive));

			tweenerAlpha.ResetToBeginning();
			tweenerAlpha.PlayForward();
			tweener.PlayForward();
        }
    }
}
