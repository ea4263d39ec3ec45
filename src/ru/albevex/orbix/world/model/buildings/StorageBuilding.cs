/*
 * Holds a storage building's capacity and stored amounts per resource and keeps the profile's
 * total capacity in step with the building's level. ChangeResourceStored clamps changes to
 * capacity and hands back the overflow, and each change raises onChackStorageProgess with the main
 * resource's fill ratio. During an attack, OnFirstDamage snapshots the stored amounts, and
 * StealResources then removes a share of that snapshot for each hit.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ru.albevex.orbix.world.model.buildings
{
	public class StorageBuilding : Building, IStorageBuilding
	{
		private ResourceMap capacity;
		public Action<float> onChackStorageProgess;
		private ResourceMap stored;
		/// <summary>
		/// Snapshot taken on the first hit; thefts are measured against it, not against the
		/// shrinking current amount.
		/// </summary>
		private ResourceMap startStoredMap;
		/// <summary>
		/// Fraction left over from each theft, carried into the next one so that rounding down
		/// loses nothing over a run of hits.
		/// </summary>
		private Dictionary<ResourceType, float> lastDamageStoredFloatMap;
		private float lastEffectTime;

		private ResourceBuildingDamageController damageController;

		[IoC.Inject]
		public IPvpResourceManager PvpResourceManager { protected get; set; }

		public StorageBuilding()
		{
		}

		protected override void StartInit()
		{
			base.StartInit();

			damageController = new ResourceBuildingDamageController(this, StealResources, OnFirstDamage);

			ResourceBuildingData resourceBuildingData = GetBuildingData() as ResourceBuildingData;
			capacity = ResourceMap.StringToResourceMap(resourceBuildingData.StorageCapacity);
			// Keeps amounts that were already set; otherwise creates a map over the same keys as
			// capacity.
			if (stored == null)
			{
				stored = ResourceMap.CreateWithKeys(capacity.Keys);
			}

			// Prototype sectors and level 0 storages add no capacity to the profile.
			if (!ParentSector.IsPrototype && GetLevel() != 0)
			{
				GetProfileManager().ChangeCapacityValue(capacity);
			}
		}

		protected override void OnChangeLevel()
		{
			base.OnChangeLevel();

			capacity = ResourceMap.StringToResourceMap(this.GetBuildingData<ResourceBuildingData>().StorageCapacity);

			// Only the increase over the previous level is added: level 2 at 5000 after level 1 at
			// 2000 adds 3000. At level 1 the old map is empty, so the full capacity is added.
			var oldCapacity = new ResourceMap();
			if (GetLevel() != 1)
			{
				oldCapacity = ResourceMap.StringToResourceMap(GameDataManager.GetBuildingData<ResourceBuildingData>(GetBuildingTypeId(), this.GetBuildingData<BuildingData>().Level - 1).StorageCapacity);
			}
			var res = capacity - oldCapacity;
			GetProfileManager().ChangeCapacityValue(res);

			onChackStorageProgess.TryCall(GetMainResourceStoragePCT());
		}

		public void SetResourceStorage(ResourceType type, int value)
		{
			int val = Mathf.Min(value, capacity[type]);
			stored[type] = val;
			onChackStorageProgess.TryCall(GetMainResourceStoragePCT());
		}

		protected void AddResourceStorage(ResourceType type, int delta)
		{
			SetResourceStorage(type, stored[type] + delta);
		}

		public float GetMainResourceStoragePCT()
		{
			ResourceType resourceTypeByStorageBuilding = BuildingType.GetResourceTypeByStorageBuilding(GetBuildingType());
			return GetStoragePCT(resourceTypeByStorageBuilding);
		}

		private float GetStoragePCT(ResourceType type)
		{
			return (float)stored[type] / (float)capacity[type];
		}

		/// <summary>
		/// Applies as much of signedAmount as fits and returns the rest with the same sign. With
		/// capacity 1000 and 800 stored, +300 stores 200 and returns 100, and -900 removes 800 and
		/// returns -100.
		/// </summary>
		public int ChangeResourceStored(int signedAmount, ResourceType resourceType)
		{
			int val = Mathf.Abs(signedAmount);
			int num = (!capacity.ContainsKey(resourceType)) ? 0 : capacity[resourceType];
			int num2 = (!stored.ContainsKey(resourceType)) ? 0 : stored[resourceType];
			int val2 = (signedAmount <= 0) ? num2 : (num - num2);
			int num3 = Mathf.Min(Mathf.Abs(signedAmount), val2);
			AddResourceStorage(resourceType, (int)Mathf.Sign((float)signedAmount) * num3);
			val -= num3;
			return (int)(Mathf.Sign((float)signedAmount) * (float)val);
		}

		/// <summary>
		/// Withdrawals behave as in ChangeResourceStored. Deposits are clamped to the free space,
		/// then scaled by the loot rate and floored, but the returned remainder is worked out
		/// before scaling: 300 into 200 free at rate 0.5 stores 100 and returns 100.
		/// </summary>
		public int EnemyChangeResourceStored(int signedAmount, ResourceType resourceType)
		{
			if (signedAmount < 0)
			{
				return ChangeResourceStored(signedAmount, resourceType);
			}

			int val = Mathf.Abs(signedAmount);
			int num = (!capacity.ContainsKey(resourceType)) ? 0 : capacity[resourceType];
			int num2 = (!stored.ContainsKey(resourceType)) ? 0 : stored[resourceType];
			int val2 = (signedAmount <= 0) ? num2 : (num - num2);
			int num3 = Mathf.Min(Mathf.Abs(signedAmount), val2);
			int num4 = (int)Mathf.Sign((float)signedAmount) * num3;
			int delta = Mathf.FloorToInt((float)num4 * GetLootRate());
			AddResourceStorage(resourceType, delta);
			val -= num3;
			return (int)(Mathf.Sign((float)signedAmount) * (float)val);
		}

		public ResourceMap GetStorageCapacity()
		{
			return capacity;
		}

		public ResourceMap GetNextLevelStorageCapacity()
		{
			return GameDataManager.GetCapacity(GetNextLevelBuildingData());
		}

		public ResourceMap GetLastLevelStorageCapacity()
		{
			return GameDataManager.GetCapacity(GetLastLevelBuildingData());
		}

		public float GetStoredAmount(ResourceType type)
		{
			return stored[type];
		}

		public void InitTooltip()
		{
			if (stored != null)
			{
				// Prefers the first non-zero resource and falls back to the first entry; an
				// all-zero storage shows no hint.
				ResourcePair<int> resourcePair = stored.GetFirstNonZero();
				if (resourcePair == null)
				{
					resourcePair = stored.GetFirst();
				}
				if (resourcePair != null)
				{
					if (resourcePair.Value != 0)
					{
						HintsController.Start(new StorageTooltipItem
						{
							count = resourcePair.Value,
							Resource = resourcePair.Resource
						}, base.gameObject);
					}
				}
				else
				{
					Debug.LogError(resourcePair);
				}
			}
			else
			{
				Debug.LogError(stored);
			}
		}

		protected override void FixedUpdate()
		{
			base.FixedUpdate();
			if (GameManager.GetCurrentState() == GameState.Attack)
			{
				damageController.OnUpdate();
			}
		}

		protected virtual void StealResources(float damage)
		{
			// Share of max HP this hit removed, e.g. 30 damage on 400 HP gives 0.075. The loop
			// walks a copy so that stored can change inside it.
			float num = damage / (float)maxHP;
			var mapCopy = new ResourceMap(stored);
			ResourceType resourceType = null;

			// Collect effects are throttled to one per 0.1 s. A random resource id from 0 to 5 is
			// picked, falling back to the first non-zero one if it is absent or empty.
			bool updateEffect = Time.time - lastEffectTime > 0.1f;
			if (updateEffect)
			{
				resourceType = ResourceType.FromInt(UnityEngine.Random.Range(0, 6));
				if (!mapCopy.ContainsKey(resourceType) || mapCopy[resourceType] == 0)
				{
					ResourcePair<int> resourcePair = mapCopy.GetFirstNonZero();
					if (resourcePair != null)
					{
						resourceType = resourcePair.Resource;
					}
				}
			}

			foreach (KeyValuePair<ResourceType, int> keyValuePair in mapCopy)
			{
				ResourceType key = keyValuePair.Key;
				int value = keyValuePair.Value;
				if (value > 0)
				{
					// Takes that share of the snapshot plus the carried fraction: 250 at 0.075
					// gives 18.75, so 18 is taken and 0.75 carried, and the next equal hit gives
					// 19.5, so 19 is taken. The amount is capped at what is left.
					float num2 = (float)startStoredMap[key] * num + lastDamageStoredFloatMap[key];
					int num3 = Mathf.FloorToInt(num2);
					lastDamageStoredFloatMap[key] = Mathf.Abs((float)num3 - num2);
					if (num3 > value)
					{
						num3 = value;
					}
					AddResourceStorage(key, -num3);
					PvpResourceManager.SetDamageStorage(key, num3, IsEnemy);

					if (updateEffect && key == resourceType)
					{
						lastEffectTime = Time.time;
						EffectFactory.CreateEffectFromPool<CollectResourcesEffect>(gameObject).Init(key, num3);
					}
				}
			}
		}

		public override void SetDamage(int damage)
		{
			// Runs the controller's hooks immediately before and after the base HP change.
			damageController.BeforeSetDamage(damage);
			base.SetDamage(damage);
			damageController.AfterSetDamage();
		}

		private void OnFirstDamage()
		{
			// Both maps get every key that stored has now; StealResources later indexes them by
			// the keys of stored.
			startStoredMap = new ResourceMap(stored);
			lastDamageStoredFloatMap = new Dictionary<ResourceType, float>();
			foreach (KeyValuePair<ResourceType, int> keyValuePair in stored)
			{
				lastDamageStoredFloatMap[keyValuePair.Key] = 0f;
			}
		}

		protected virtual float GetLootRate()
		{
			return ParentSector.Planet.GetStoragesLootRate();
		}

		public override TargetTypeEnum TargetType
		{
			get
			{
				return TargetTypeEnum.ResourceBuilding;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ResourcePair<int> first = stored.GetFirst();
		}

		public override void SetLevelForEditMode(int lvl)
		{
			// Clamps lvl to the range 1 to the last level. For each resource whose capacity at
			// that level is smaller than now, the profile loses the gap between the stored amount
			// and the new capacity, e.g. 3000 stored against 2000 removes 1000.
			if (lvl > GetLastLevelBuildingData().Level)
			{
				lvl = GetLastLevelBuildingData().Level;
			}
			if (lvl <= 0)
			{
				lvl = 1;
			}
			ResourceBuildingData resourceBuildingData = GameDataManager.GetBuildingData<BuildingData>(buildingTypeId, lvl) as ResourceBuildingData;
			ResourceMap b = ResourceMap.StringToResourceMap(resourceBuildingData.StorageCapacity);
			foreach (KeyValuePair<ResourceType, int> keyValuePair in b)
			{
				ResourceType key = keyValuePair.Key;
				if (keyValuePair.Value < capacity[key])
				{
					float num = Math.Abs(GetStoredAmount(key) - (float)keyValuePair.Value);
					IProfileManager profileManager = ParentSector.Planet.GetProfileManager();
					profileManager.ChangeResourceValue(key, -(int)num, false);
				}
			}
			base.SetLevelForEditMode(lvl);
		}
	}
}
