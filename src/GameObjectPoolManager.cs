/*
 * Wraps a GameObjectPool behind IGameObjectPoolManager and forwards spawning, unspawning and mass
 * unspawning to it. It also disposes any BulletBase component on an object the pool reports as
 * unspawned. SetPool must run before any other call.
 */
using Assets.Attack.Weapons.Bullets.Base;
using ru.albevex.orbix.world.utils;
using UnityEngine;

public class GameObjectPoolManager : IGameObjectPoolManager
{
    private GameObjectPool pool;

    public void SetPool(GameObjectPool pool)
    {
        this.pool = pool;
        // Each SetPool call adds one more handler, so passing the same pool twice runs
        // FreeResources twice per unspawn.
        this.pool.OnUnspawnGO += FreeResources;
    }

    private void FreeResources(GameObject objectToDestroy)
    {
        if (objectToDestroy != null)
        {
            var BB = objectToDestroy.GetComponent<BulletBase>();
            if (BB != null)
            {
                BB.Dispose();
            }
        }
    }

    public GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        return pool.Spawn(prefab, pos, rot);
    }

    public GameObject Spawn(GameObject prefab)
    {
        return pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
    }

    public void Unspawn(GameObject toDestroy)
    {
        pool.Unspawn(toDestroy);
    }

    public void UnspawnAll()
    {
        pool.UnspawnAll();
    }
}
