/*
 * Lets a UI element play a chosen trigger once on click, after it injects its sound manager when
 * the component starts.
 */
using IoC;
using UnityEngine;

namespace ru.albevex.orbix.settings
{
    public class PlaySound : MonoBehaviour
    {
        [Inject]
        public ISoundManager SoundManager { private get; set; }

        public SoundTrigger sound;

        private void Start()
        {
            MonoInjection.Inject(this);
        }

        public void OnClick()
        {
            SoundManager.PlayOnce(sound);
        }
    }
}
