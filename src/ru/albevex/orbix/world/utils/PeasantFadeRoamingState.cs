/*
 * Roaming state in which the peasant hides. It plays idle, fades every child sprite to transparent
 * over one second and marks the peasant hidden. After a 10 second cooldown it stops, fades back in
 * and hands over to walking. When the sector under the peasant is unsuitable, it goes straight to
 * walking instead. Both fades run as coroutines on the peasant controller, which is also where
 * stopping cancels them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.world.utils
{

    public class PeasantFadeRoamingState : RoamingBaseState
    {

        private PeasantController peasantController;
        private List<SpriteRenderer> sprites;
        private float fadeOutDuration = 1f;
        private ICooldownItem currentCooldown;

        public PeasantFadeRoamingState(PeasantController rootGo)
        {
            this.peasantController = rootGo;
        }

        public override void StartState()
        {
            if (!peasantController.IsSectorAvailableForFade())
            {
                stateController.PlayState<WalkRoamingState>();
                return;
            }
            // The sprite list is captured once here, and FadeIn later restores exactly these
            // renderers.
            this.sprites = peasantController.GetComponentsInChildren<SpriteRenderer>().ToList();
            peasantController.IsHide = true;
            stateController.animatorHelper.SetAnimatorBool("idle", true);
            peasantController.StartCoroutine(FadeOut());
            // The method group binds to the parameterless StopState, so the timeout acts as
            // StopState(true, false).
            currentCooldown = stateController.CooldownManager.AddCooldown(10, null, StopState);
        }


        IEnumerator FadeOut()
        {
            var elapsedTime = 0f;
            while (elapsedTime < this.fadeOutDuration)
            {
                // Alpha falls linearly with elapsed time. With a 1 second duration and 0.25
                // seconds elapsed, alpha is 0.75.
                var pct = 1f - (elapsedTime / this.fadeOutDuration);
                foreach (var spriteRenderer in this.sprites)
                {
                    var newCol = spriteRenderer.color;
                    newCol.a = pct;
                    spriteRenderer.color = newCol;
                }
                yield return new WaitForEndOfFrame();
                elapsedTime += Time.deltaTime;
            }
        }

        IEnumerator FadeIn()
        {
            var elapsedTime = 0f;
            while (elapsedTime < this.fadeOutDuration)
            {
                // Alpha rises linearly, the reverse of FadeOut. At 0.25 of 1 second it is 0.25.
                var pct = elapsedTime / this.fadeOutDuration;
                foreach (var spriteRenderer in this.sprites)
                {
                    var newCol = spriteRenderer.color;
                    newCol.a = pct;
                    spriteRenderer.color = newCol;
                }
                yield return new WaitForEndOfFrame();
                elapsedTime += Time.deltaTime;
            }
        }

        public override void StopState(bool goToNextState, bool isDestroyed)
        {
            // Stops every coroutine on the controller, not only the fade, so a running FadeOut
            // cannot fight the FadeIn.
            peasantController.StopAllCoroutines();
            peasantController.IsHide = false;
            // Removing the cooldown keeps a manual stop from being followed by a second timed
            // stop.
            stateController.CooldownManager.RemoveCooldown(currentCooldown);
            // A destroyed peasant skips the animation change and the fade-in.
            if (!isDestroyed)
            {
                stateController.animatorHelper.SetAnimatorBool("idle", false);
                peasantController.StartCoroutine(FadeIn());
            }
            if (goToNextState)
            {

                stateController.PlayState<WalkRoamingState>();
            }
        }
    }
}
