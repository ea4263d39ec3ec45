/*
 * Creates effects fresh or from a pool, chosen by BaseVFX subtype or by prefab GameObject, under a
 * parent.
 */
using ru.albevex.orbix.world.effects;

using UnityEngine;

namespace ru.albevex.orbix.world.model {
	public interface IEffectFactory {
		T CreateEffect<T>(GameObject parent) where T : BaseVFX;

		T CreateEffectFromPool<T>(GameObject parent) where T : BaseVFX;

		BaseVFX CreateEffectFromPool(GameObject effect, GameObject parent);

		BaseVFX CreateEffect(GameObject effect, GameObject parent);
	}
}
