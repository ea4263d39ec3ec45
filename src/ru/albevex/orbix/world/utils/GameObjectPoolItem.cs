/*
 * A component that passes its GameObject to onDestroyAction when Unity destroys it.
 */
using Assets.Common.Extensions;
using UnityEngine;
using System;

namespace ru.albevex.orbix.world.utils
{
    public class GameObjectPoolItem : MonoBehaviour
    {
        public Action<GameObject> onDestroyAction;

        private void OnDestroy()
        {
            onDestroyAction.TryCall(gameObject);
        }
    }
}
