/*
 * Cooldown store keyed by string that holds int elapsed times and has an explicit Save.
 */
namespace ru.albevex.orbix.settings
{
	public interface ILocalCooldownManager
	{
		void SaveCooldown(string key, int elapsedTime);

		int LoadCooldown(string key);

		void RemoveCooldown(string name);

		void Save();
	}
}
