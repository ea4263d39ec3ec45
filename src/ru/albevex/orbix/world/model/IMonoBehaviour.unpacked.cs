/*
 * Exposes a Unity object's GameObject, Transform, components and MonoBehaviour, so model code can
 * use them through an interface.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.model {
	public interface IMonoBehaviour {
        GameObject GetGameObject();
        Transform GetTransform();
		T GetComponent<T>() where T : UnityEngine.Component;
		T[] GetComponentsInChildren<T>() where T : UnityEngine.Component;
		Transform transform { get; }
		MonoBehaviour GetMonoBehaviour ();
	}
}
