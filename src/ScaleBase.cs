/*
 * Scales this object uniformly by the factorWidth of the nearest ScaleResizePCT among its parents
 * and registers with it, so later recalculations rescale it too.
 */
using UnityEngine;

public class ScaleBase : MonoBehaviour
{
	public virtual void Start()
	{
		ScaleResizePCT parent = NguiUtils.GetComponentInParents<ScaleResizePCT>(gameObject);

		parent.RegisterScaleBase(this);

		SetScale(parent.factorWidth);
	}
	public virtual void SetScale(float scale)
	{
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
