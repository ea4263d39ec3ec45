/*
 * Draws a line from where the source stood when Play ran to the target's current position, updated
 * each frame while the target exists.
 */
using UnityEngine;
using ru.albevex.orbix.world.effects;

namespace ru.albevex.orbix.world.effects
{
    public class ElectricLineEffect : BaseVFX
    {
        private bool isActive;
        
        public Transform transformSource;
        public Transform transformTarget;
        public LineRenderer lineRenderer;

        private Vector3 sourcePosition;

        void Update()
        {
            if (isActive && transformTarget != null)
            {
                lineRenderer.SetPosition(0, sourcePosition);
                lineRenderer.SetPosition(1, transformTarget.position);
            }
        }

        public override void Play()
        {
            // The position is captured once, so the line's start does not follow the source
            // afterwards.
            sourcePosition = transformSource.position;
			isActive = true;
            lineRenderer.enabled = true;
        }
    }
}
