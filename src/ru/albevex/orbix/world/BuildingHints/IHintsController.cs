/*
 * Manages hint informers tied to GameObjects. Start and the generic Reset return a
 * BaseBuildingHintInformer for an item and an object. DestroyInformer has an untyped overload and
 * a type-constrained one, and there are also HideAndClear and a hide-then-destroy variant.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.BuildingHints{
	public interface IHintsController {
		BaseBuildingHintInformer GetHintInformer(GameObject go);
		BaseBuildingHintInformer Start(BaseBuildingHintItem baseBuildingHintItem, GameObject gameObject);
		BaseBuildingHintInformer Reset<T>(BaseBuildingHintItem baseBuildingHintItem, GameObject gameObject) where T : BaseBuildingHintInformer;
		void DestroyInformer (GameObject gameObject);
		void DestroyInformer<T>(GameObject gameObject) where T : BaseBuildingHintInformer;
		void HideAndClear ();
		void DestroyInformerWithHide(GameObject gameObject);
	}
}
