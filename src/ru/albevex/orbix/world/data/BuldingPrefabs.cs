/*
 * Serializable pairing of a building uniqueId with its per-level prefabs.
 */
using System;
using UnityEngine;

namespace ru.albevex.orbix.world.data
{
[Serializable]
public class BuldingPrefabs
{
	public int uniqueId;
	public GameObject[] prefabs;

	public BuldingPrefabs()
	{
	}
}
}
