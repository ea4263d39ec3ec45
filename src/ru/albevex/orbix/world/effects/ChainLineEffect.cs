/*
 * Draws a chain from a source to a target once Play has started it. Each frame a tiled sprite is
 * stretched toward the target and an end sprite is placed at its tip.
 */
using UnityEngine;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.effects
{
    public class ChainLineEffect : BaseVFX
    {
        private bool isActive;
        
        public Transform transformSource;
        public Transform transformTarget;
        
        public TiledSpriteRenderer TiledSprite;
        public SpriteRenderer endSprite;

        private Vector3 sourcePosition;

        void Update()
        {
            if (isActive && transformTarget != null)
            {
                // The drawn length is 40 units shorter than the distance, so a 240-unit gap gives
                // a 200-unit chain.
                float lenght = Vector3.Distance(transformSource.position, transformTarget.position) - 40;
                float xAcc = TiledSprite.transform.localRotation.eulerAngles.x;
                float yAcc = TiledSprite.transform.localRotation.eulerAngles.y;
                TiledSprite.transform.LookAtTarget(transformTarget.position);
                // Restoring the old x and y angles keeps only the z turn from LookAtTarget, so the
                // chain rotates within its own plane.
                TiledSprite.transform.localRotation = Quaternion.Euler(xAcc, yAcc, TiledSprite.transform.localRotation.eulerAngles.z);
                TiledSprite.size = new Vector2(lenght, TiledSprite.size.y);
                endSprite.transform.localPosition = new Vector3(lenght, endSprite.transform.localPosition.y, endSprite.transform.localPosition.z);
                
            }
        }

        public override void Play()
        {
            // The sprite is placed at the source only here; later frames re-aim and resize it
            // without moving it.
            TiledSprite.transform.position = transformSource.position;
            isActive = true;
        }
    }
}
