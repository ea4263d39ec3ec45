/*
 * Fades a sprite linearly from opaque to transparent over the lifetime given to Init, measured
 * from the moment Play is called.
 */
using UnityEngine;


namespace ru.albevex.orbix.world.effects
{
    public abstract class BaseMiniIconEffect : BaseVFX
    {
        public SpriteRenderer sr;
        private float lifetime;
        private float playTime;

        public virtual void Init(float lifetime)
        {
            this.lifetime = lifetime;
        }

        public override void Play()
        {
            playTime = Time.time;
        }

        private void Update()
        {
            if (sr != null)
            {
                // With a lifetime of 2, alpha is 0.75 half a second after Play and reaches 0 at
                // two seconds.
                float a = 1f - (Time.time - playTime) / lifetime;
                sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, a);
            }
        }
    }
}
