using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.world.effects
{
    // Fence around a building while its upgrade runs; goes away when the sector object's action finishes or stops.
    public class UpgradeFenceEffect : BaseVFX
    {
        public ActiveSectorObject SectorObject { get; set; }

        public override void Play()
        {
            IsPlaying = true;
            if (SectorObject != null)
            {
                SectorObject.OnActionFinished += OnActionEnded;
                SectorObject.OnActionStopped += OnActionEnded;
            }
        }

        private void OnActionEnded(ActiveSectorObject sectorObject)
        {
            sectorObject.OnActionFinished -= OnActionEnded;
            sectorObject.OnActionStopped -= OnActionEnded;
            IsPlaying = false;
            Stop();
        }
    }
}
