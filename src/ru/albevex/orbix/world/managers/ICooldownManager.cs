/*
 * Timers come as ICooldownItem, found again by int Id. AddCooldown takes a duration, tick and end
 * callbacks, an optional starting elapsed time and a tick interval that defaults to 1.
 * AddInfinityCooldown has no duration or end callback. Sync takes a DateTime.
 */
using System;

namespace ru.albevex.orbix.world.managers {
	public interface ICooldownItem {
		int Id { get; }
		float Duration { get; }
		float ElapsedTime { get; }
		Action OnTick { get; }
		Action OnEnd { get; }
		float TickInterval { get; }
		float GetPCT ();
		float GetTimeLeft ();
		void AddDuration (float delta);
		float GetDuration ();
	}

	public interface ICooldownManager {
		int GetUniqueId ();
		ICooldownItem AddInfinityCooldown (Action onTick, float tickInterval = 1f);
		ICooldownItem AddCooldown (float duration, Action onTick, Action onEnd, float elapsedTime = 0f, float tickInterval = 1f);
		ICooldownItem GetById (int id);
		void RemoveCooldown (ICooldownItem item);
		void Clear ();
		void Update ();
		void Sync (DateTime stopTime);
	}
}
