/*
 * Notification counters in four categories: all, production, storage and defense, each with a
 * setter and a getter that takes a default value.
 */
namespace ru.albevex.orbix.settings
{
	public interface IIngameNotificationsManager
	{
		int GetAllNewNotifications(int defaultValue);

		int GetProductionNewNotifications(int defaultValue);

		int GetStorageNewNotifications(int defaultValue);

		int GetDefenseNewNotifications(int defaultValue);

		void SetAllNewNotifications(int value);

		void SetProductionNewNotifications(int value);

		void SetStorageNewNotifications(int value);

		void SetDefenseNewNotifications(int value);
	}
}
