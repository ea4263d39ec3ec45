/*
 * Starts and stops every assigned particle system of an arrow trail together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ru.albevex.orbix.world.units;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.effects
{
    public class ArrowTrailEffect : BaseVFX
    {
        public ParticleSystem[] particles;

        public ArrowTrailEffect()
        {
        }

        /// <summary>
        /// Waits for the end of the frame twice, then invokes the callback through TryCall. As a
        /// coroutine, it runs only when started with StartCoroutine.
        /// </summary>
        System.Collections.IEnumerator WaitOneFrame(System.Action callback)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            callback.TryCall();
        }

        /// <summary>
        /// Turns emission back on, because Stop switches it off. It then clears leftover particles
        /// and pre-simulates 0.1 seconds with restart, so the trail appears at once instead of
        /// building up from nothing.
        /// </summary>
        public override void Play()
        {
            foreach (var ps in particles)
            {
                ps.enableEmission = true;
                ps.Clear(true);
                ps.Simulate(0.1f, true, true);
                ps.Play(true);
            }
        }

        /// <summary>
        /// Stops each system including its children and disables emission, so Play must enable it
        /// again.
        /// </summary>
        public override void Stop()
        {
            foreach (var ps in particles)
            {
                ps.Stop(true);
                ps.enableEmission = false;
            }
        }
    }
}
