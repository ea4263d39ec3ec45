/*
 * Wraps PlayerPrefs to store and read integer and string values by name.
 */
using UnityEngine;

namespace ru.albevex.orbix.settings
{
    public class LocalDataManager : ILocalDataManager
    {
        #region LocalDataManager implementation


        public void SetValue(string name, int value)
        {
            PlayerPrefs.SetInt(name, value);
        }

        public void SetValue(string name, string value)
        {
            PlayerPrefs.SetString(name, value);
        }

        public int GetValueInt(string name, int defaultValue = 0)
        {
            // A missing key is written with the default before it is read, so a read also creates
            // the stored entry. Later reads return that value even if a different default is
            // passed.
            if (!HasValue(name))
            {
                PlayerPrefs.SetInt(name, defaultValue);
            }

            return PlayerPrefs.GetInt(name);
        }

        public string GetValueString(string name, string defaultValue = "")
        {
            if (!HasValue(name))
            {
                // Writes on read in the same way as the integer getter.
                SetValue(name, defaultValue);
            }

            return PlayerPrefs.GetString(name);
        }

        public bool HasValue(string name)
        {
            return PlayerPrefs.HasKey(name);
        }

        public void RemoveValue(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }

    #endregion
}
