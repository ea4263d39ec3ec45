/*
 * One localization key with its English and Russian texts.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class LocalizationData
    {
        public string Key;
        public string English;
        public string Russian;
    }
}
