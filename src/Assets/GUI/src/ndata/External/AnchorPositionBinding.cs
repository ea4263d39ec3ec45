namespace Assets.GUI.src.ndata.External
{
    using UnityEngine;

    /// <summary>
    /// Position change binding.
    /// </summary>
    public class AnchorPositionBinding : NguiBooleanBinding
    {
        /// <summary>
        /// Anchor to change position.
        /// </summary>
        public UIAnchor anchor;

        /// <summary>
        /// Position when value is True.
        /// </summary>
        public Vector2 positionTrue;

        /// <summary>
        /// Position when value is False.
        /// </summary>
        public Vector2 positionFalse;

        /// <summary>
        /// Changes anchor positon when value is True or False.
        /// </summary>
        /// <param name="newValue">Bool value.</param>
        protected override void ApplyNewValue(bool newValue)
        {
            // pixelOffset is applied at once by calling Update, rather than waiting for the
            // anchor's next frame.
            this.anchor.pixelOffset = newValue ? this.positionTrue : this.positionFalse;
            anchor.Update();
        }
    }
}
