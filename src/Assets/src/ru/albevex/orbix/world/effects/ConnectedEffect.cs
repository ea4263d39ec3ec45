/*
 * Plays a particle effect on the Sectors sorting layer, then after TimeLife seconds calls Stop by
 * name through Invoke, which returns the object to the pool.
 */
using ru.albevex.orbix.world.effects;
using UnityEngine;

namespace Assets.src.ru.albevex.orbix.world.effects
{
    public class ConnectedEffect : BaseVFX
    {
        public GameObject effect;

        private const float TimeLife = 1.0f;

        public override void Play()
        {
            ((ParticleSystem) effect.GetComponent<ParticleSystem>().GetComponent < ParticleSystem>()).GetComponent<Renderer>().sortingLayerName = "Sectors";

            effect.GetComponent<ParticleSystem>().Play();
            Invoke("Stop", TimeLife);
        }

        private void OnStop()
        {
            Destroy(gameObject);
        }

    }
}
