/*
 * Blinks a pair of arrows twice over one second and then stops the effect. SetAngle places the two
 * arrows symmetrically on the sector at plus and minus the given angle.
 */
using System.Collections;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public class CampLimitsArrowsEffect : BaseVFX
    {
        public SpriteRenderer leftArrow;
        public SpriteRenderer rightArrow;

        public const float Duration = 1.0f;

        private float elapsedTime;
        private Color color = Color.white;

        private IEnumerator Blinking()
        {
            while (true)
            {
                elapsedTime += Time.deltaTime;
                float pct = Mathf.Clamp01(elapsedTime / Duration);
                // Alpha is |sin(2π·pct)|: it is 0 at the start, 1 at 0.25 s, 0 at 0.5 s, 1 at 0.75
                // s and 0 again at 1 s.
                float alpha = Mathf.Clamp01(Mathf.Abs(Mathf.Sin(2*pct*Mathf.PI)));
                color.a = alpha;
                leftArrow.color = color;
                rightArrow.color = color;
                // Clamp01 makes pct exactly 1 once Duration has elapsed, so this check ends the
                // loop.
                if (Mathf.Approximately(pct, 1f))
                {
                    Stop();
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        public override void Play()
        {
            elapsedTime = 0f;
            StartCoroutine(Blinking());
        }

        public void SetAngle(float angle)
        {
            PlanetHelper.ApplyRotation(rightArrow.gameObject, +angle, Settings.SECTOR_RADIUS);
            // 2π minus angle mirrors the right arrow's rotation, which is the same turn as minus
            // angle.
            PlanetHelper.ApplyRotation(leftArrow.gameObject, + 2*Mathf.PI - angle, Settings.SECTOR_RADIUS);
        }
    }
}
