/*
 * Generic named float setting, stored as a serializable name and value pair.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class CommonData
    {
        public string Name;
        public float Value;

    }
}
