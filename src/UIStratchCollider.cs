/*
 * Keeps a BoxCollider sized to a UIWidget plus deltaSize, checking each frame and resizing only
 * when the x or y size differs. GetSize also moves the collider center so the box covers the
 * widget from its pivot.
 */
using UnityEngine;

public class UIStratchCollider : MonoBehaviour
{
	public UIWidget widget;
	public BoxCollider bCollider;

	public Vector3 deltaSize = Vector3.zero;

	public Vector3 deltaCenter = Vector3.zero;

	/// <summary>
	/// References left unassigned fall back to components on this object.
	/// </summary>
	private void Awake()
	{
		if (widget == null)
		{
			widget = GetComponent<UIWidget>();
		}

		if (bCollider == null)
		{
			bCollider = GetComponent<BoxCollider>();
		}
	}

	private void Update()
	{
		if (bCollider != null && widget != null)
		{
			if (bCollider.size.x != widget.width + deltaSize.x || bCollider.size.y != widget.height + deltaSize.y)
			{
				GetSize();
			}
		}
	}

	private void GetSize()
	{
		if (bCollider != null && widget != null)
		{
			// The two-argument Vector3 has z 0, so the size's z comes only from deltaSize.
			bCollider.size = new Vector3((float)widget.width, (float)widget.height) + deltaSize;
			// Half sizes use integer division, which truncates toward zero: a TopLeft widget 200
			// by 75 gets center (100, -37) plus deltaCenter. Center, Left and Right pivots leave
			// the center unchanged.
			if (widget.pivot == UIWidget.Pivot.Bottom)
			{
				bCollider.center = new Vector3(bCollider.center.x, widget.height / 2, bCollider.center.z) + deltaCenter;
			}
			else
			{
				if (widget.pivot == UIWidget.Pivot.Top)
				{
					bCollider.center = new Vector3(bCollider.center.x, -widget.height / 2, bCollider.center.z) + deltaCenter;
				}
				else
				{
					if (widget.pivot == UIWidget.Pivot.TopLeft)
					{
						bCollider.center = new Vector3(widget.width / 2, -widget.height / 2, bCollider.center.z) + deltaCenter;
					}
					else
					{
						if (widget.pivot == UIWidget.Pivot.TopRight)
						{
							bCollider.center = new Vector3(-widget.width / 2, -widget.height / 2, bCollider.center.z) + deltaCenter;
						}
						else
						{
							if (widget.pivot == UIWidget.Pivot.BottomRight)
							{
								bCollider.center = new Vector3(-widget.width / 2, widget.height / 2, bCollider.center.z) + deltaCenter;
							}
							else
							{
								if (widget.pivot == UIWidget.Pivot.BottomLeft)
								{
									bCollider.center = new Vector3(widget.width / 2, widget.height / 2, bCollider.center.z) + deltaCenter;
								}
							}
						}
					}
				}
			}
		}
	}
}
