/*
 * Positions and animates two limit markers around the planet by angle, either instantly or through
 * frame-by-frame coroutines. The old angle fields remember the last target of each side so the
 * arrow effect can be aimed at where a marker is heading. Each delta method advances them as soon
 * as it starts, before its animation ends. The combined methods mirror the two markers, left at a
 * full turn minus the angle and right at the angle, while the per-side methods move one marker and
 * report completion through their callback.
 */
using System;
using System.Collections;
using Assets.Common.Extensions;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.data;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{
    public class CampLimitsManager : MonoBehaviour
    {
        public GameObject leftLimit;
        public GameObject rightLimit;

        private float oldAngle;
        private float oldLeftAngle;
        private float oldRightAngle;

        [IoC.Inject]
        public IProfiles Profiles { protected get; set; }

        [IoC.Inject]
        public IEffectFactory EffectFactory { private get; set; }

        [IoC.Inject]
        public ISoundManager SoundManager { private get; set; }

        private void Start()
        {
            // Injection happens in Start, so the sound, effect and profile services are usable
            // only after Unity has run Start on this component.
            MonoInjection.Inject(this);
        }

        public void SetLeftCampLimits(float angle)
        {
            PlanetHelper.ApplyRotation(leftLimit.gameObject, angle, Settings.SECTOR_RADIUS);
            oldLeftAngle = angle;
        }

        public void SetRightCampLimits(float angle)
        {
            PlanetHelper.ApplyRotation(rightLimit.gameObject, angle, Settings.SECTOR_RADIUS);
            oldRightAngle = angle;
        }

        public void SetCampLimits(float angle)
        {
            // For an angle of π/4 the right marker goes to π/4 and the left one to 2π − π/4 =
            // 7π/4.
            SetLeftCampLimits(Mathf.PI * 2 - angle);
            SetRightCampLimits(angle);
            oldAngle = angle;
        }

        public void SetDeltaCampLimits(float angleDelta, Action callback)
        {            
            // The sound plays even when angleDelta is zero, and the animation still starts, so the
            // callback still fires after the one-second wait.
            SoundManager.PlayOnce(SoundTrigger.Sectors_Unlocked);
            if (angleDelta != 0)
            {
                var arrowEffect = EffectFactory.CreateEffect<CampLimitsArrowsEffect>(gameObject);
                arrowEffect.SetAngle(oldAngle + angleDelta);
                arrowEffect.Play();
            }

            AnimateCampLimitsChange(angleDelta, callback);

            // Only oldAngle advances here. oldLeftAngle and oldRightAngle keep their values, and
            // later per-side calls aim their arrows from those.
            oldAngle += angleDelta;
        }

        public void SetLeftDeltaCampLimits(float angleDelta, Action callback, bool showArrows = true, bool waitOnStart = true)
        {
            // A zero delta skips everything, including the coroutine, so the callback is never
            // invoked in that case.
            if (angleDelta != 0)
            {
                SoundManager.PlayOnce(SoundTrigger.Sectors_Unlocked);
                if (showArrows)
                {
                    CampLimitsArrowsEffect arrowEffect =
                        EffectFactory.CreateEffect<CampLimitsArrowsEffect>(gameObject);

                    // Clearing the right arrow's sprite leaves only the left arrow with an image.
                    arrowEffect.rightArrow.sprite = null;
                    arrowEffect.SetAngle(oldLeftAngle + angleDelta);
                    arrowEffect.Play();
                }

                StartCoroutine(MoveLeftCampLimits(angleDelta, callback, waitOnStart));
                oldLeftAngle += angleDelta;
            }
        }

        public void SetRightDeltaCampLimits(float angleDelta, Action callback, bool showArrows = true, bool waitOnStart = true)
        {
            if (angleDelta != 0)
            {
                SoundManager.PlayOnce(SoundTrigger.Sectors_Unlocked);
                if (showArrows)
                {
                    CampLimitsArrowsEffect arrowEffect =
                        EffectFactory.CreateEffect<CampLimitsArrowsEffect>(gameObject);

                    // This mirrors the left case, so the left arrow's sprite is cleared instead.
                    arrowEffect.leftArrow.sprite = null;
                    arrowEffect.SetAngle(oldRightAngle + angleDelta);
                    arrowEffect.Play();
                }

                StartCoroutine(MoveRightCampLimits(angleDelta, callback, waitOnStart));
                oldRightAngle += angleDelta;
            }
        }

        private void AnimateCampLimitsChange(float angle, Action callback)
        {
            StartCoroutine(MoveCampLimits(angle, callback));
        }

        private IEnumerator MoveCampLimits(float angle, Action callback)
        {
            yield return new WaitForSeconds(1);
            float totalAmount = angle;

            // Each frame takes ten times the full amount times the frame time. The step is clamped
            // to what remains, so the last step brings angle exactly to zero and the loop ends.
            // For example, an angle of 0.5 at 0.02 s per frame gives steps of 0.1 and finishes in
            // five frames after the one-second wait.
            while (!Mathf.Approximately(angle, 0))
            {
                float amountTaken = (totalAmount * Time.deltaTime) * 10;
                if (Mathf.Abs(amountTaken) > Mathf.Abs(angle))
                    amountTaken = angle;

                // Both markers rotate about the planet centre by the same step in opposite
                // directions. A negative angle gives negative steps, and the clamp still works
                // because it compares absolute values.
                PlanetHelper.ApplyRotation(rightLimit.gameObject, Profiles.CurrentPlanet.GetCenter(), -amountTaken);
                PlanetHelper.ApplyRotation(leftLimit.gameObject, Profiles.CurrentPlanet.GetCenter(), amountTaken);

                angle -= amountTaken;
                yield return new WaitForEndOfFrame();
            }

            callback.TryCall();
        }

        private IEnumerator MoveLeftCampLimits(float angle, Action callback, bool waitOnStart = true)
        {
            if (waitOnStart) yield return new WaitForSeconds(1);
            float totalAmount = angle;

            while (!Mathf.Approximately(angle, 0))
            {
                float amountTaken = (totalAmount * Time.deltaTime) * 10;
                if (Mathf.Abs(amountTaken) > Mathf.Abs(angle))
                    amountTaken = angle;

                PlanetHelper.ApplyRotation(leftLimit.gameObject, Profiles.CurrentPlanet.GetCenter(), amountTaken);
                
                angle -= amountTaken;
                yield return new WaitForEndOfFrame();
            }

            callback.TryCall();
        }

        private IEnumerator MoveRightCampLimits(float angle, Action callback, bool waitOnStart = true)
        {
            if(waitOnStart) yield return new WaitForSeconds(1);
            float totalAmount = angle;

            while (!Mathf.Approximately(angle, 0))
            {
                float amountTaken = (totalAmount * Time.deltaTime) * 10;
                if (Mathf.Abs(amountTaken) > Mathf.Abs(angle))
                    amountTaken = angle;

                PlanetHelper.ApplyRotation(rightLimit.gameObject, Profiles.CurrentPlanet.GetCenter(), -amountTaken);
                
                angle -= amountTaken;
                yield return new WaitForEndOfFrame();
            }

            callback.TryCall();
        }

        public void ActivateLimit()
        {
            leftLimit.SetActive(true);
            rightLimit.SetActive(true);
        }

        public void DeActivateLimit()
        {
            leftLimit.SetActive(false);
            rightLimit.SetActive(false);
        }
    }
}
