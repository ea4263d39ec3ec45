using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    // Marker at a drop point while the server has not confirmed the order; stopped by the caller or after its lifetime.
    public class WaitingServerEffect : BaseVFX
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
