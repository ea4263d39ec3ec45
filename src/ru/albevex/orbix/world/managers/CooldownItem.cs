using System;

namespace ru.albevex.orbix.world.managers
{
    /// <summary>
    /// One timed cooldown: Tick advances it, calls OnTick once each time TickInterval is reached,
    /// and ChackEnd tells the manager when Duration is used up.
    /// </summary>
    public class CooldownItem : ICooldownItem
    {
        public int Id { get; private set; }
        public float Duration { get; private set; }
        public float ElapsedTime { get; private set; }
        public Action OnTick { get; private set; }
        public Action OnEnd { get; private set; }
        public float TickInterval { get; private set; }

        private float tickTime;

        public CooldownItem(int id, float duration, Action onTick, Action onEnd, float elapsedTime = 0f, float tickInterval = 1f)
        {
            Id = id;
            Duration = duration;
            OnTick = onTick;
            OnEnd = onEnd;
            ElapsedTime = elapsedTime;
            TickInterval = tickInterval;
        }

        public void Tick(float delta)
        {
            ElapsedTime += delta;
            tickTime += delta;
            if (tickTime >= TickInterval)
            {
                tickTime = TickInterval > 0 ? tickTime % TickInterval : 0f;
                if (OnTick != null)
                {
                    OnTick();
                }
            }
        }

        public virtual bool ChackEnd()
        {
            return ElapsedTime >= Duration;
        }

        public float GetPCT()
        {
            return Duration > 0 ? ElapsedTime / Duration : 1f;
        }

        public float GetTimeLeft()
        {
            return Duration - ElapsedTime;
        }

        public void AddDuration(float delta)
        {
            Duration += delta;
        }

        public float GetDuration()
        {
            return Duration;
        }
    }
}
