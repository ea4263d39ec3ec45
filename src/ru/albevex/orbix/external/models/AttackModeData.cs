/*
 * Serializable pair of a name and a float value, with no behavior of its own.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class AttackModeData
    {
        public string Name;
        public float Value;
    }
}
