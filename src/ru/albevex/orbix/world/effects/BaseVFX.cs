/*
 * Common base for pooled visual effects: it injects its dependencies on Start, and subclasses
 * implement Play. Stop invokes the OnEffectStopped callback and returns the object to the pool.
 * OnDestroy invokes the same callback and halts coroutines.
 */
using System;
using UnityEngine;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.effects
{
    public abstract class BaseVFX : MonoBehaviour, IBaseFX
    {
        public bool IsPlaying { get; protected set; }

        public Action OnEffectStopped { get; set; }

        [IoC.Inject]
        public IGameObjectPoolManager GameObjectPoolManager { protected get; set; }

        [IoC.Inject]
        public ISoundManager SoundManager { protected get; set; }

        protected MainMenuController mmController 
        {
            get { return MainMenuController.Instance; }
        }

        private void Start()
        {
            MonoInjection.Inject(this);
        }

        public virtual void Stop()
        {
            // Any exception thrown while stopping is swallowed, so a throwing callback also skips
            // the unspawn after it.
            try
            {
                // Injecting again here lets Stop work even when it is called before Start has run.
                MonoInjection.Inject(this);
                OnEffectStopped.TryCall();
                if (gameObject != null)
                {
                    GameObjectPoolManager.Unspawn(gameObject);
                }
            }
            catch
            {
            }
        }

        public abstract void Play();

        protected void OnDestroy()
        {
            OnEffectStopped.TryCall();
            this.StopAllCoroutines();
        }
    }
}
