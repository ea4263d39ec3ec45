/*
 * Serializable pairing of a prefab with the uniqueId it is registered under.
 */
using System;
using UnityEngine;

namespace ru.albevex.orbix.world.data
{
	[Serializable]
	public class UniquePrefab
	{
		public int uniqueId;
		public GameObject prefab;

		public UniquePrefab()
		{
		}
	}
}
