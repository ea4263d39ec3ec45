/*
 * Exception thrown by AttackCacheManager when a cache slot is already filled.
 */
using System;

namespace ru.albevex.orbix.attack
{
    public class AttackCacheException : Exception
    {
        public AttackCacheException(string msg) : base(msg)
        {
            
        }
    }
}
