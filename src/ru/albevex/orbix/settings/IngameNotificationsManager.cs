using IoC;

namespace ru.albevex.orbix.settings
{
    /// <summary>
    /// Counters of new shop items per shop page, kept in local storage between sessions.
    /// </summary>
    public class IngameNotificationsManager : IIngameNotificationsManager
    {
        private const string AllKey = "AllNewNotifications";
        private const string ProductionKey = "ProductionNewNotifications";
        private const string StorageKey = "StorageNewNotifications";
        private const string DefenseKey = "DefenseNewNotifications";

        [Inject]
        public ILocalDataManager LocalDataManager { private get; set; }

        public int GetAllNewNotifications(int defaultValue)
        {
            return LocalDataManager.GetValueInt(AllKey, defaultValue);
        }

        public int GetProductionNewNotifications(int defaultValue)
        {
            return LocalDataManager.GetValueInt(ProductionKey, defaultValue);
        }

        public int GetStorageNewNotifications(int defaultValue)
        {
            return LocalDataManager.GetValueInt(StorageKey, defaultValue);
        }

        public int GetDefenseNewNotifications(int defaultValue)
        {
            return LocalDataManager.GetValueInt(DefenseKey, defaultValue);
        }

        public void SetAllNewNotifications(int value)
        {
            LocalDataManager.SetValue(AllKey, value);
        }

        public void SetProductionNewNotifications(int value)
        {
            LocalDataManager.SetValue(ProductionKey, value);
        }

        public void SetStorageNewNotifications(int value)
        {
            LocalDataManager.SetValue(StorageKey, value);
        }

        public void SetDefenseNewNotifications(int value)
        {
            LocalDataManager.SetValue(DefenseKey, value);
        }
    }
}
