/*
 * Exposes a MonoBehaviour's game object, transform and component lookups through the
 * IMonoBehaviour interface. The component lookups go straight to the game object, and the
 * interface's transform property returns Unity's transform.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.model
{
	public class CustomMonoBehaviour : MonoBehaviour, ru.albevex.orbix.world.model.IMonoBehaviour
	{
		public CustomMonoBehaviour() : base()
		{
		}

		public GameObject GetGameObject()
		{
			return gameObject;
		}

		public Transform GetTransform()
		{
			return transform;
		}

		public new T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public new T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		public MonoBehaviour GetMonoBehaviour()
		{
			return this;
		}

		Transform ru.albevex.orbix.world.model.IMonoBehaviour.transform
		{
			get
			{
				return transform;
			}
		}
	}
}
