/*
 * In Attack state, fades every child SpriteRenderer, inactive ones included, from alpha 1 to 0
 * over hideDuration seconds, then deactivates the GameObject. Outside Attack state, it keeps the
 * base idle animation behaviour.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.utils
{
    public class ResourceBuildingAnimationController : IdleBuildingAnimationController
    {
        SpriteRenderer[] sprites;

        bool isHiding = false;
        float startHideTime;
        float hideDuration = 1.5f;

        protected override void DoInAttackMode()
        {
            isHiding = true;
            // Only the first call records the start time and disables animator, which must be
            // assigned.
            if(sprites == null) {
                sprites = transform.GetComponentsInChildren<SpriteRenderer>(true);
                startHideTime = Time.time;
                animator.enabled = false;
            }
        }

        protected override void Update()
        {
            if(isHiding) {
                // InverseLerp clamps to the range 0 to 1, so lerp reaches exactly 1 and the check
                // below ends the fade. Example: 0.75 s elapsed gives lerp 0.5 and alpha 0.5.
                var lerp = Mathf.InverseLerp(0, hideDuration, Time.time - startHideTime);
                for(int i = 0; i < sprites.Length; i++) {
                    var alf = Mathf.Lerp(1, 0, lerp);
                    sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b, alf);
                }
                if(lerp == 1) {
                    isHiding = false;
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
