/*
 * Moves this object along x to half the width of the table's widget bounds, keeping its y and z.
 * SetPos runs on Start and on each OnEnable. It places the object at once and again after two
 * end-of-frame waits, once the table has laid out its children.
 */
using System.Collections;
using UnityEngine;

public class SetCenterPriceWidget : MonoBehaviour
{
	public Transform butmTr;
	public UITable table;

	void OnEnable()
	{
		StartCoroutine(SetPos());
	}

	void Start()
	{
		StartCoroutine(SetPos());
	}

	private IEnumerator SetPos()
	{

		if (table != null && table.transform != null)
		{
			var parent = table.transform.parent;
			// The bounds are taken relative to the table's parent, or to the table itself when it
			// has no parent.
			Bounds b = parent != null
				? NGUIMath.CalculateRelativeWidgetBounds(parent, table.transform)
				: NGUIMath.CalculateRelativeWidgetBounds(table.transform);
			transform.localPosition = new Vector3(b.size.x / 2f, transform.localPosition.y, transform.localPosition.z);
		}
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (table != null && table.transform != null)
		{
			var parent = table.transform.parent;
			Bounds b = parent != null
				? NGUIMath.CalculateRelativeWidgetBounds(parent, table.transform)
				: NGUIMath.CalculateRelativeWidgetBounds(table.transform);
			transform.localPosition = new Vector3(b.size.x/2f, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
