/*
 * Resizes the bound sprite after each change so its height follows the parent widget's height
 * times factor while keeping the aspect ratio the sprite had just before.
 */
using UnityEngine;

namespace Assets.GUI.src.ndata.External
{
    public class NguiScalableSpriteBinding : NguiSpriteBinding
    {
        public UIWidget parent;
        public float factor = 1.0f;

        protected override void OnChange()
        {
            base.OnChange();
            if (_UiSpriteReceiver != null)
            {
                float aspect = (float)_UiSpriteReceiver.width / (float)_UiSpriteReceiver.height;
                int width = parent.height;
                _UiSpriteReceiver.height = (int)(width * factor);
                // Example: a 200x100 sprite, parent height 50 and factor 1.5 give height 75 and
                // width 150. Each cast truncates.
                _UiSpriteReceiver.width = (int)(_UiSpriteReceiver.height * aspect);
            }
        }
    }
}
