/*
 * Drives a camera's render depth from a bound integer property. Awake gives the camera its
 * starting depth from defaultValue. Bind looks up the property at Path in the data context and
 * subscribes to it. Each change then copies the property's value into camera.depth, and Unbind
 * detaches the handler.
 */
using EZData;
using ru.albevex.orbix.external.models;
using UnityEngine;

namespace Assets.GUI.src.Windows.Other
{

    public class NguiCameraDepthBinding : NguiBinding
    {
        public int defaultValue;

        private Property<int> property;
        private Camera camera;

        public override void Awake()
        {
            base.Awake();
            
            camera = GetComponent<Camera>();
            // The depth is set before any binding, so the camera has a defined depth even when
            // Bind finds no context.
            camera.depth = defaultValue;
        }

        protected override void Bind()
        {
            base.Bind();
			
            var context = GetContext(Path);
            if (context == null)
            {
                Debug.LogWarning("NguiCameraDepthBinding.Bind context is null " + NguiUtils.GetPathDepth(Path));
                return;
            }
            // The property is obtained through FindEnumProperty but is held as Property<int>,
            // which camera.depth accepts directly.
            property = context.FindEnumProperty(Path, this);
            property.OnChange += OnChange;
        }

        protected override void Unbind()
        {
            base.Unbind();
            // Bind returns early when the context is null and leaves property null, so in that
            // case there is nothing to detach.
            if (property == null)
            {
                return;
            }
            property.OnChange -= OnChange;
            property = null;
        }

        protected override void OnChange()
        {
            base.OnChange();

            var value = property.GetValue();

            camera.depth = value;
        }
    }
}
