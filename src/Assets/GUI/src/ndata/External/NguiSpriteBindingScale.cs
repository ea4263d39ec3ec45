/*
 * When makePixelPerfect is set, scales the sprite's size by ScaleFactor after each change,
 * truncating each side. For example, 33x20 at 1.5 becomes 49x30.
 */
using UnityEngine;

namespace Assets.GUI.src.ndata.External
{
    public class NguiSpriteBindingScale : NguiSpriteBinding
    {
        public float ScaleFactor = 1.0f;

        protected override void OnChange()
        {
            base.OnChange();
            if (_UiSpriteReceiver != null && makePixelPerfect)
            {
                _UiSpriteReceiver.width = (int)(_UiSpriteReceiver.width * ScaleFactor);
                _UiSpriteReceiver.height = (int)(_UiSpriteReceiver.height * ScaleFactor);
            }
        }
    }
}
