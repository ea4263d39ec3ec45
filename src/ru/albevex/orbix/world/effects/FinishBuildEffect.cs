/*
 * Plays one of two blinking child effects, chosen by isOnGround, and shows only that one. This
 * effect stops when the chosen child reports that it has stopped. Init sets the choice and returns
 * this, so it can be chained before Play.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public class FinishBuildEffect : BaseVFX
    {
		public BaseVFX blinkingSrpiteOnGround = null;

		public BaseVFX blinkingSpriteUnderground = null;

        public bool isOnGround = true;

        public FinishBuildEffect Init(bool isOnGround)
        {
            this.isOnGround = isOnGround;
            return this;
        }

        public override void Play()
        {
            IsPlaying = true;

            if (isOnGround)
            {
				blinkingSrpiteOnGround.gameObject.SetActive(true);
				blinkingSpriteUnderground.gameObject.SetActive(false);

				blinkingSrpiteOnGround.OnEffectStopped += OnBlinkStop;
				blinkingSrpiteOnGround.Play();
            }
            else
            {
				blinkingSrpiteOnGround.gameObject.SetActive(false);
				blinkingSpriteUnderground.gameObject.SetActive(true);
				blinkingSpriteUnderground.OnEffectStopped += OnBlinkStop;
				blinkingSpriteUnderground.Play();
            }
        }

        private void OnBlinkStop()
        {
            Stop();
        }

    }
}
