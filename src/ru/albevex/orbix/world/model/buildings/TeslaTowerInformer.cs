/*
 * Holds a launch point transform set on the tower's object.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.model.buildings
{
	public class TeslaTowerInformer : MonoBehaviour
	{
		public Transform launchPoint;
	}
}
