/*
 * Base for hint display components: subclasses implement Initialize from a hint item and a
 * cooldown manager, and Dispose destroys the game object, ignoring any exception.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.BuildingHints
{
public abstract class BaseBuildingHintInformer : MonoBehaviour
{
    public abstract void Initialize(BaseBuildingHintItem baseBuildingHintItem, ICooldownManager cooldownManager);

    public void Dispose()
    {
        try
        {
            Destroy(gameObject);
        }
        catch (System.Exception)
        {
        }
    }
}
}
