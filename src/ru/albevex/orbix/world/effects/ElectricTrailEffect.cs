/*
 * Cycles a trail's texture through the given list once Play has started it, changing one step
 * every delay seconds.
 */
using Assets.Common.Extensions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public class ElectricTrailEffect : BaseVFX
    {
        public TrailRenderer Object;

        public float delay = 0.1f;
        public Texture[] textures;

        private int index;
        private bool isWaiting = true;

        public void Update()
        {

            if (isWaiting)
            {
                return;
            }
            // index starts at 0 and advances before use, so with three textures the order is 1, 2,
            // 0, 1 and so on.
            index++;
            if (index >= textures.Length)
            {
                index = 0;
            }

            Object.material.mainTexture = textures[index];
            // isWaiting blocks further swaps until the coroutine clears it after delay, so only
            // one wait runs at a time.
            isWaiting = true;
            StartCoroutine(WaitTime(delay, () => { 
                isWaiting = false; 
                return; }));
        }

        IEnumerator WaitTime(float time, System.Action callback)
        {
            yield return new WaitForSeconds(time);
            callback.TryCall();
        }

        public override void Play()
        {
            isWaiting = false;
        }

        /// <summary>
        /// Stop is empty here, so the cycling continues and the object is not returned to the pool.
        /// </summary>
        public override void Stop()
        {
        }
    }
}
