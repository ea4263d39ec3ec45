/*
 * Shows one object from a list of pile visuals according to how full the parent StorageBuilding
 * is. It updates through the building's progress event and unsubscribes when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ru.albevex.orbix.world.model.buildings
{
	public class StorageProgessViewInformer : MonoBehaviour
	{
		private StorageBuilding storage;
		public List<GameObject> pile;
		private float lastIndex = -1f;

		private void Start()
		{
			storage = transform.parent.GetComponent<StorageBuilding>();
			if (storage != null)
			{
				storage.onChackStorageProgess += OnChackStorageProgess;
				OnChackStorageProgess(storage.GetMainResourceStoragePCT());
			}
		}

		private void HideAll()
		{
			foreach (var go in pile)
			{
				go.SetActive(false);
			}
		}

		private void OnDestroy()
		{
			if (storage != null)
			{
				storage.onChackStorageProgess -= OnChackStorageProgess;
			}
		}

		public void OnChackStorageProgess(float pct)
		{
			// Maps the fill ratio onto pile indexes: with 5 objects, 0.6 gives 2.4, so pile[2] is
			// shown. Lerp clamps ratios above 1 to the last object, and objects are only swapped
			// when the index changes.
			float index = Mathf.Lerp(0, pile.Count - 1, pct);
			int toIndex = Mathf.FloorToInt(index);
			if (toIndex != lastIndex)
			{
				HideAll();
				pile[toIndex].SetActive(true);
				lastIndex = toIndex;
			}
		}
	}
}
