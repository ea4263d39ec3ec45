/*
 * Fades the first child sprite from opaque toward transparent over fadeOutDuration seconds, then
 * removes only this component, not the object.
 */
using System.Collections;
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public class ObstacleShading : MonoBehaviour
    {
        private SpriteRenderer sprite;

        public float fadeOutDuration = 1.5f;

        private void Start()
        {
            sprite = gameObject.GetComponentInChildren<SpriteRenderer>();
            StartCoroutine(FadingOut());
        }

        private IEnumerator FadingOut()
        {
            float elapsedTime = 0;

            while (elapsedTime < fadeOutDuration)
            {
                // Alpha is written before each frame's time is added, so the last value written is
                // slightly above 0; e.g. with duration 1.5, alpha at 0.75 s is 0.5.
                float pct = 1 - (elapsedTime / fadeOutDuration);
                Color color = sprite.color;
                color.a = pct;
                sprite.color = color;

                yield return new WaitForEndOfFrame();
                elapsedTime += Time.deltaTime;
            }

            Destroy(this);
        }
    }
}
