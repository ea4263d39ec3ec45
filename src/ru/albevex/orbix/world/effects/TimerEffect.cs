using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    // Countdown shown at a drop point until the delayed order runs (lifetime = the delay).
    public class TimerEffect : BaseVFX
    {
        private float lifetime;
        private float playTime;

        public void Init(float lifetime)
        {
            this.lifetime = lifetime;
        }

        public override void Play()
        {
            IsPlaying = true;
            playTime = Time.time;
        }

        public override void Stop()
        {
            IsPlaying = false;
            base.Stop();
        }

        void Update()
        {
            if (IsPlaying && Time.time - playTime >= lifetime)
            {
                Stop();
            }
        }
    }
}
