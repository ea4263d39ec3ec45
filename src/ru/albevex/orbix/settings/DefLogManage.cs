/*
 * Keeps the defence log as a list in memory, loaded lazily on the first save or read. Every save
 * rewrites the whole list as JSON under "DefenceLogs". An empty stored value starts an empty list.
 */
using System.Collections.Generic;
using generated.com.albevex.orbix.messages.structures;
using IoC;
using LitJson;

namespace ru.albevex.orbix.settings
{
    /// <summary>
    /// The defence log: the attacks on the player's planet reported at login, newest first, kept
    /// in local storage as JSON.
    /// </summary>
    public class DefLogManage : IDefLogManager
    {
        private const string LogKey = "DefenceLogs";

        [Inject]
        public ILocalDataManager LocalDataManager { private get; set; }

        private List<BattleInfo> logs;

        public void LoadDefenceLogs()
        {
            string json = LocalDataManager.GetValueString(LogKey);
            logs = string.IsNullOrEmpty(json) ? new List<BattleInfo>() : JsonMapper.ToObject<List<BattleInfo>>(json);
        }

        public void SaveDefenceLogs(BattleInfo[] newLogs)
        {
            if (logs == null)
            {
                LoadDefenceLogs();
            }
            // New entries go before the old ones, in the order given.
            logs.InsertRange(0, newLogs);
            LocalDataManager.SetValue(LogKey, JsonMapper.ToJson(logs));
        }

        public List<BattleInfo> GetDefenceLog()
        {
            if (logs == null)
            {
                LoadDefenceLogs();
            }
            // Returns the cached list itself, so any changes the caller makes are kept and written
            // out on the next save.
            return logs;
        }
    }
}
