/*
 * Creates a buff by instantiating the prefab registered for T under the unit's effect parent. It
 * binds the unit to the BuffBase component and returns it as T; the buff is not applied here, so
 * ApplyBuff still has to be called.
 */
using Assets.Common.Extensions;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class BuffFactory : IBuffFactory
    {
        [IoC.Inject]
        public world.common.IGamePrefabManager PrefabManager { protected get; set; }

        public T AddBuff<T>(IBattleController unit) where T : BuffBase
        {
            var buffGameObject = PrefabManager.GetBuff<T>().InstantiateInParent(unit.View.effectParent.transform);
            var buffController = buffGameObject.GetComponent<BuffBase>();
            buffController.SetUnit(unit);

            // The as cast yields null if the component found is not a T.
            return buffController as T;
        }
    }
}
