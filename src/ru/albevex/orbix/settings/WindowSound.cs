/*
 * Plays window open and close sounds as the object is enabled and disabled, once its sound manager
 * has been injected.
 */
using IoC;
using ru.albevex.orbix.world.managers;
using UnityEngine;


namespace ru.albevex.orbix.settings
{
    public class WindowSound : MonoBehaviour, IInitialize
    {
        [Inject]
        public ISoundManager SoundManager { private get; set; }

        private void Start()
        {
            MonoInjection.Inject(this);
        }

        /// <summary>
        /// Unity calls OnEnable before Start, so the first enable happens before injection and
        /// plays nothing here. OnInject also plays the open sound.
        /// </summary>
        private void OnEnable()
        {
            if(SoundManager != null)
                SoundManager.PlayOnce(SoundTrigger.Window_Open);
        }

        private void OnDisable()
        {
            if(SoundManager != null)
                SoundManager.PlayOnce(SoundTrigger.Window_Close);
        }

        #region IInitialize implementation

        public void OnInject()
        {
            SoundManager.PlayOnce(SoundTrigger.Window_Open);
        }

        #endregion

    }
}
