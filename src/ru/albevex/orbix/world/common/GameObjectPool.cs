using System;
using System.Collections.Generic;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    /// <summary>
    /// Reuses instances per prefab: Unspawn deactivates an instance and keeps it for the next Spawn
    /// of the same prefab; OnUnspawnGO runs for each instance given back.
    /// </summary>
    public class GameObjectPool : MonoBehaviour
    {
        public Action<GameObject> OnUnspawnGO;

        private readonly Dictionary<GameObject, Stack<GameObject>> free = new Dictionary<GameObject, Stack<GameObject>>();
        private readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
        private readonly List<GameObject> active = new List<GameObject>();

        public GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            Stack<GameObject> stack;
            GameObject go = null;
            if (free.TryGetValue(prefab, out stack))
            {
                while (go == null && stack.Count > 0)
                {
                    go = stack.Pop();
                }
            }
            if (go == null)
            {
                go = (GameObject)Instantiate(prefab, pos, rot);
                prefabOf[go] = prefab;
                go.AddComponent<GameObjectPoolItem>().onDestroyAction = Forget;
            }
            go.transform.position = pos;
            go.transform.rotation = rot;
            go.SetActive(true);
            active.Add(go);
            return go;
        }

        /// <summary>
        /// An object the pool did not create is destroyed.
        /// </summary>
        public void Unspawn(GameObject go)
        {
            GameObject prefab;
            if (go == null || !prefabOf.TryGetValue(go, out prefab))
            {
                if (go != null)
                {
                    Destroy(go);
                }
                return;
            }
            if (!active.Remove(go))
            {
                return;
            }
            if (OnUnspawnGO != null)
            {
                OnUnspawnGO(go);
            }
            go.SetActive(false);
            go.transform.SetParent(transform);
            Stack<GameObject> stack;
            if (!free.TryGetValue(prefab, out stack))
            {
                stack = new Stack<GameObject>();
                free.Add(prefab, stack);
            }
            stack.Push(go);
        }

        public void UnspawnAll()
        {
            foreach (GameObject go in active.ToArray())
            {
                Unspawn(go);
            }
        }

        private void Forget(GameObject go)
        {
            prefabOf.Remove(go);
            active.Remove(go);
        }
    }
}
