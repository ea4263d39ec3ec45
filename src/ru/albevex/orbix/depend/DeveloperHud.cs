/*
 * Hides its own GameObject, with all its children, in any non-debug build.
 */
namespace ru.albevex.orbix.depend
{
	using UnityEngine;

	public class DeveloperHud : MonoBehaviour
	{
		public void Awake()
		{
			if (!Debug.isDebugBuild)
				this.gameObject.SetActive(false);
		}
	}
}
