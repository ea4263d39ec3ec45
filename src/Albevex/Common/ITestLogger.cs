/*
 * Declares a logger that takes name/value string pairs, a Save call and an on/off switch.
 */
namespace Albevex.Common
{
	public interface ITestLogger
	{
		void AddLog(string name, string value);

		void Save();

		void SetActive(bool val);
	}
}
