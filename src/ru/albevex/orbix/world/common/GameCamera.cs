/*
 * Component on the main camera's parent that moves it for screen shake. A coroutine computes a
 * damped offset each frame. LateUpdate adds that offset to the position captured when the shake
 * began. StopShake restores the start position and ends the shake.
 */
using System.Collections;
using IoC;
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.world.common
{
    public class GameCamera : MonoBehaviour
    {
        private static GameCamera instance = null;

        [Inject]
        public BuildModeStateManager BuildModeStateManager { private get; set; }

        public static GameCamera Instance
        {
            get
            {
                if (instance == null)
                {
                    // Created on first access by attaching the component to the main camera's
                    // parent, so that parent must exist.
                    instance = Camera.main.transform.parent.gameObject.AddComponent<GameCamera>();
                }
                return instance;
            }
        }

        public Vector3 Offset { get; private set; }

        public Camera Camera
        {
            get
            {
                return this.GetComponentInChildren<Camera>();
            }
        }

        void Start()
        {
            MonoInjection.Inject(this);
        }

        #region Camera shake

        private bool isShaking;

        private Vector3 StartShakepos;

        public void Shake(float seconds, float magnitude, Vector3 direction)
        {
            StartCoroutine(_Shake(seconds, magnitude, direction));
        }

        /// <summary>
        /// A request made while a shake is running is ignored. Offset follows one sine cycle per
        /// numberOfShakes, damped by a cosine from 1 to 0. At pct 0.25 with one shake it is about
        /// 0.92 times magnitude along direction.
        /// </summary>
        IEnumerator _Shake(float seconds, float magnitude, Vector3 direction, int numberOfShakes = 1)
        {
            if (isShaking == true)
            {
                yield break;
            }

            isShaking = true;

            StartShakepos = transform.localPosition;

            float elapsed = 0.0f;

            while (elapsed < seconds)
            {
                float pct = Mathf.Clamp01(elapsed / seconds);

                float offset = Mathf.Sin(pct * numberOfShakes * 2 * Mathf.PI);
                float scale = Mathf.Cos((pct * Mathf.PI) / 2);

                Offset = direction * offset * scale * magnitude;

                yield return null;

                elapsed += Time.deltaTime;
            }

            StopShake();
        }

        #endregion

        public bool IsEnabled
        {
            // Uses the Camera property, which searches this object and its children.
            get { return Camera.enabled; }
            set { Camera.enabled = value; }
        }

        void LateUpdate()
        {
            if (isShaking == true)
            {
                transform.localPosition = StartShakepos + Offset;
            }
        }

        public void StopShake()
        {
            if (isShaking == true)
            {
                StopAllCoroutines();
                Offset = Vector3.zero;
                // Runs while isShaking is still true, so the start position is written back before
                // the flag clears. StopAllCoroutines also ends any other coroutine on this
                // component.
                LateUpdate();
                isShaking = false;
            }
        }
    }
}
