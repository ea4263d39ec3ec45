/*
 * Keeps cooldown end times in memory under prefixed keys and writes them to local storage only
 * when Save is called. LoadCooldown reads storage directly, so it does not see cooldowns that have
 * not been saved yet.
 */
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.settings
{
    public class LocalCooldownManager : ILocalCooldownManager
    {
        #region Fields and Properties

        private const string NamePrefix = "Cooldown";

        [Inject]
        public ILocalDataManager LocalDataManager { private get; set; }

        [Inject]
        public ICooldownManager CooldownManager { private get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }


        private readonly Dictionary<string, int> cooldowns = new Dictionary<string, int>();

        private string GetName(string key)
        {
            // For the key "Shop" this gives "Cooldown_Shop", the name used both in memory and in
            // storage.
            return string.Format("{0}_{1}", NamePrefix, key);
        }

        #endregion

        #region ILocalCooldownManager implementation

        public void Save()
        {
            foreach (var cooldown in cooldowns)
            {
                LocalDataManager.SetValue(cooldown.Key, cooldown.Value);
            }
        }

        public void SaveCooldown(string key, int elapsedTime)
        {
            // Stores an absolute end time: with a current time of 1000 and 60 passed in, 1060 is
            // kept.
            cooldowns[GetName(key)] = GameManager.GetCurrentTime() + elapsedTime;
        }

        public int LoadCooldown(string key)
        {
            return LocalDataManager.GetValueInt(GetName(key));
        }

        public void RemoveCooldown(string name)
        {
            cooldowns.Remove(name); 
        }

        #endregion
    }
}
