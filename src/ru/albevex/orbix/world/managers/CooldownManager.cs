/*
 * Keeps timed callbacks in one list and moves each on by Time.fixedDeltaTime per Update, so time
 * is counted in fixed steps rather than read from a clock. The Add methods wrap callbacks in items
 * with ids from one counter; GetById and RemoveCooldown find them by id or by reference. Sync
 * replays whole fixed steps for the time since a pause, and Advance drops ended items before their
 * OnEnd runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{
    /// <summary>
    /// Timed callbacks, advanced one physics step per FixedUpdate; Sync moves them on by the time
    /// the application was paused.
    /// </summary>
    public class CooldownManager : ICooldownManager
    {
        private readonly List<CooldownItem> items = new List<CooldownItem>();
        private int lastId;

        public int GetUniqueId()
        {
            // Pre-increment, so the first id is 1 and 0 is never given out.
            return ++lastId;
        }

        public ICooldownItem AddInfinityCooldown(Action onTick, float tickInterval = 1f)
        {
            return Add(new InfinityCooldownItem(GetUniqueId(), 0f, onTick, null, 0f, tickInterval));
        }

        public ICooldownItem AddCooldown(float duration, Action onTick, Action onEnd, float elapsedTime = 0f, float tickInterval = 1f)
        {
            return Add(new CooldownItem(GetUniqueId(), duration, onTick, onEnd, elapsedTime, tickInterval));
        }

        private ICooldownItem Add(CooldownItem item)
        {
            items.Add(item);
            return item;
        }

        public ICooldownItem GetById(int id)
        {
            return items.Find(item => item.Id == id);
        }

        public void RemoveCooldown(ICooldownItem item)
        {
            // An ICooldownItem that is not a CooldownItem becomes null here and nothing is
            // removed.
            items.Remove(item as CooldownItem);
        }

        public void Clear()
        {
            items.Clear();
        }

        public void Update()
        {
            Advance(Time.fixedDeltaTime);
        }

        /// <summary>
        /// Catches up for a pause by replaying fixed steps, as GameManager.Sync does.
        /// </summary>
        public void Sync(DateTime stopTime)
        {
            float fixedDt = Time.fixedDeltaTime;
            // E.g. fixedDeltaTime 0.02 and a 1.05 s pause give 52.5, floored to 52 steps; the 0.01
            // s left over is dropped. A stopTime in the future gives a negative count, so no step
            // runs.
            int steps = (int)Math.Floor((DateTime.Now - stopTime).TotalSeconds / fixedDt);
            for (int i = 0; i < steps; i++)
            {
                Advance(fixedDt);
            }
        }

        protected virtual bool IsWriteLog()
        {
            return true;
        }

        /// <summary>
        /// Callbacks may add or remove cooldowns, so a copy is walked and removed items are skipped.
        /// </summary>
        private void Advance(float delta)
        {
            foreach (CooldownItem item in items.ToArray())
            {
                // Skips items that an earlier callback in this same pass removed.
                if (!items.Contains(item))
                {
                    continue;
                }
                item.Tick(delta);
                if (item.ChackEnd())
                {
                    // Removed before OnEnd runs, so GetById called inside OnEnd no longer finds
                    // this item.
                    items.Remove(item);
                    if (IsWriteLog())
                    {
                        Debug.Log(string.Format("[CooldownManager] cooldown {0} ended", item.Id));
                    }
                    if (item.OnEnd != null)
                    {
                        item.OnEnd();
                    }
                }
            }
        }
    }
}
