/*
 * Creates visual effects from prefabs, either as fresh instances or spawned from the object pool.
 * Each effect is placed under a given parent, and its BaseVFX component is injected before it is
 * returned. The generic methods look the prefab up by effect type in the prefab manager; the
 * others take the prefab directly.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using UnityEngine;

namespace ru.albevex.orbix.world.model
{
	public class EffectFactory : IEffectFactory, IoC.IInitialize
	{
		[IoC.Inject]
		public IGamePrefabManager PrefabManager { private get; set; }

		[IoC.Inject]
		public IoC.IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }

		[IoC.Inject]
		public IGameObjectPoolManager GameObjectPoolManager { private get; set; }

		[IoC.Inject]
		public IoC.IContainer Container { private get; set; }

		public void OnInject()
		{
		}

		public T CreateEffect<T>(GameObject parent) where T : BaseVFX
		{
			GameObject go = PrefabManager.GetEffect<T>();
			var effect = go.InstantiateInParent(parent.transform).GetComponent<BaseVFX>();
			Container.Inject(effect);
			// The cast to T yields null when the prefab's BaseVFX component is not a T.
			return effect as T;
		}

		public T CreateEffectFromPool<T>(GameObject parent) where T : BaseVFX
		{
			GameObject go = PrefabManager.GetEffect<T>();

			// Because every spawn runs Container.Inject, a pooled object is injected again each
			// time it is reused.
			GameObject spawned = GameObjectPoolManager.Spawn(go);
			spawned.SetInParent(parent.transform);
			var effect = spawned.GetComponent<BaseVFX>();
			Container.Inject(effect);
			return effect as T;
		}

		public BaseVFX CreateEffectFromPool(GameObject effect, GameObject parent)
		{
			GameObject go = effect;
			GameObject spawned = GameObjectPoolManager.Spawn(go);
			spawned.SetInParent(parent.transform);
			var effectGO = spawned.GetComponent<BaseVFX>();
			Container.Inject(effectGO);
			return effectGO;
		}

		public BaseVFX CreateEffect(GameObject effect, GameObject parent)
		{
			GameObject go = effect;
			var effectGO = go.InstantiateInParent(parent.transform).GetComponent<BaseVFX>();
			Container.Inject(effectGO);
			return effectGO;
		}
	}
}
