/*
 * Drives input every frame: Update polls the injected input manager, and LateUpdate advances the
 * planet zoomer, which Start obtains from the platform dependency and initialises with that
 * manager.
 */
using IoC;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.zoom;
using ru.albevex.orbix.depend;
using UnityEngine;

namespace src.ru.albevex.orbix.input
{
    public class InputListener : MonoBehaviour
    {
        [Inject]
        public IInputManager inputManager { private get; set; }

        [Inject]
        public IPlatformDependent platformDependent { private get; set; }

        IZoomer planetZoomer;

        void Start()
        {
            // Injection must come first, because the zoomer is obtained from the injected platform
            // dependency.
            MonoInjection.Inject(this);
            planetZoomer = platformDependent.GetPlanetZoomer();
            planetZoomer.Initialize(inputManager);
        }

        protected void LateUpdate()
        {
            planetZoomer.LateUpdate();
        }

        protected void Update()
        {
            inputManager.Listen();
        }

        protected void Dispose()
        {
            planetZoomer.Dispose();
        }
    }
}
