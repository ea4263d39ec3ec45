/*
 * When enabled, stores this transform as the attack card start position in the root context, then
 * disables itself.
 */
using UnityEngine;

public class SetAttackCardItemPos : MonoBehaviour
{
    protected RootContext rootContext
    {
        get
        {
            return RootModel.instance.rootContext;
        }
    }

	void OnEnable () {
		rootContext.AttackPVP.CardFromPosTransform = this.transform;
		this.enabled = false;
	}
}
