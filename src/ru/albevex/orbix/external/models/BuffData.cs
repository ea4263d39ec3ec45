/*
 * Serializable record that pairs a buff name with its duration and its damage and speed
 * multipliers.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class BuffData
    {
        public string Name;
        public float Duration;
        public float DamageMultiplier;
        public float SpeedMultiplier;
    }
}
