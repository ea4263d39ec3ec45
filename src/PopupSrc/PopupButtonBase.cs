/*
 * The base for popup buttons. Start runs injection. A click received as an OnClick message is
 * forwarded to the subclass's Click. Update calls Tick about once per second, and every subclass
 * must report a priority.
 */
using UnityEngine;

namespace src.PopupSrc
{
    public abstract class PopupButtonBase : MonoBehaviour
    {
        [IoC.Inject]
        public ISoundManager SoundManager { protected get; set; }

        protected int leftSecondsToAction = 0;
        private float lastTickTime = 0;

        protected MainMenuController mmController { get { return MainMenuController.Instance; } }

        void Start()
        {
            MonoInjection.Inject(this);
        }

        /// <summary>
        /// OnClick is private and not called here; it is reached by a message sent to this
        /// component by name.
        /// </summary>
        private void OnClick()
        {
            Click();
        }

        protected virtual void Update()
        {
            // Time.time follows scaled game time, so Tick pauses while time scale is 0 and runs at
            // most once per frame.
            if(Time.time - lastTickTime >= 1)
            {
                Tick();
                lastTickTime = Time.time;
            }
        }

        protected abstract void Click();

        protected virtual void Tick() { }

        public abstract int GetPriority();
    }
}
