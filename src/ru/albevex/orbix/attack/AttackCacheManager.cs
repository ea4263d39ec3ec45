/*
 * Caches arrays of attack positions by target, then by target height, then by attack range, in a
 * three-level dictionary. CachePositionsForAttack builds any missing level when it is first needed
 * and stores each triple only once. TryGetPositionsForAttack walks the same levels and returns
 * null wherever a level is missing. ClearPositionsForAttack drops everything, and AttackManager
 * calls it before each planet loads.
 */
using System.Collections.Generic;
using ru.albevex.orbix.attack;
using UnityEngine;

namespace ru.albevex.orbix.attack
{
public class AttackCacheManager: IAttackCacheManager
{
    /// <summary>
    /// Float keys match only on exact equality, so heights of 2.0 and 2.0000001 are separate
    /// entries.
    /// </summary>
    private Dictionary<ITargetBase, Dictionary<float, Dictionary< float, Vector2[]>>>  cachedPositionsForAttack;
    
    public AttackCacheManager()
    {
        cachedPositionsForAttack = new Dictionary<  ITargetBase, 
                                                    Dictionary< float,//target height
                                                    Dictionary< float,//cached distance for attack
                                                    Vector2[] >
                                                    > >();        
    }

    public void CachePositionsForAttack(ITargetBase target, float height, float range, Vector2[] points)
    {   
        // A null array is never stored, so a later lookup for that triple still returns null.
        if (points == null)
            return;

        if (!cachedPositionsForAttack.ContainsKey(target))
            cachedPositionsForAttack.Add(target,
                                                    new Dictionary<
                                                        float,//target height
                                                        Dictionary< float,//cached distance for attack
                                                        Vector2[] > >());
            

        if (!cachedPositionsForAttack[target].ContainsKey(height))
            cachedPositionsForAttack[target].Add(height,
                new Dictionary< float,//cached distance for attack
                                         Vector2[] >());

        // A second store for the same target, height and range throws instead of replacing the
        // array kept first.
        if (!cachedPositionsForAttack[target][height].ContainsKey(range))
            cachedPositionsForAttack[target][height].Add(range, points);
        else
        {    throw new AttackCacheException("Try to save cache for object, which already was cached");
        }
    }

    public Vector2[] TryGetPositionsForAttack(ITargetBase target, float height, float range)
    {   
        if (!cachedPositionsForAttack.ContainsKey(target))
            return null;
        if (!cachedPositionsForAttack[target].ContainsKey(height))
            return null;
        if (!cachedPositionsForAttack[target][height].ContainsKey(range))
            return null;

        // Returns the stored array itself, so any change a caller makes to it shows in later
        // lookups.
        return cachedPositionsForAttack[target][height][range]; 
    }

    public void ClearPositionsForAttack()
    {
        cachedPositionsForAttack.Clear();
    }

}
}
