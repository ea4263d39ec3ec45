/*
 * Implements ITestLogger with methods that do nothing, so log calls are accepted and discarded.
 */
namespace Albevex.Common
{
    public class EmptyTestLogger : ITestLogger
    {
        public void AddLog(string name, string value)
        {
        }

        public void Save()
        {
        }

        public void SetActive(bool val)
        {
        }
    }
}
