/*
 * Named store for int and string values with presence checks and removal; GetValueInt's fallback
 * defaults to 0.
 */
namespace ru.albevex.orbix.settings
{
	public interface ILocalDataManager
	{
		void SetValue(string name, int value);

		void SetValue(string name, string value);

		int GetValueInt(string name, int defaultValue = 0);

		string GetValueString(string name, string defaultValue = "");

		bool HasValue(string name);

		void RemoveValue(string key);
	}
}
