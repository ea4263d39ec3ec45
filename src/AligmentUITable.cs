/*
 * After UITable positions its children, shifts every active child left by half of an estimated row
 * width, which centres the row on the table's origin. The width comes from AligmentUITableItem,
 * which sums the widths of the widgets under each child; the item component is added to any child
 * that lacks it.
 */
using UnityEngine;

public class AligmentUITable : UITable
{
    public float offsetX;

    public override void Reposition()
    {
        base.Reposition();

        var w = 0f;

        foreach (Transform child in transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                var aligmentItem = GetOrAddAligmentItem(child);
                // Each active child adds its widget width plus offsetX plus twice padding.x. For
                // example, widths 100 and 80 with offsetX 10 and padding.x 5 give w = 120 + 100 =
                // 220, so every child moves left by 110.
                w = w + aligmentItem.GetSizeX() + offsetX;
                w += 2*padding.x;
            }
        }
        var half = w/2;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                child.localPosition = new Vector3(child.localPosition.x - half, child.localPosition.y, child.localPosition.z);
            }
        }
    }

    AligmentUITableItem GetOrAddAligmentItem(Transform child)
    {
        var comp = child.GetComponent<AligmentUITableItem>();
        if (comp == null)
        {
            comp = child.gameObject.AddComponent<AligmentUITableItem>();
        }
        return comp;
    }
}

public class AligmentUITableItem : MonoBehaviour
{

    public float GetSizeX()
    {
        float v = 0;
        // GetComponentsInChildren includes the object itself and nested active widgets, so
        // overlapping or nested widgets are all added to the total.
        var sizeArr = transform.GetComponentsInChildren<UIWidget>();
        foreach (var widget in sizeArr)
        {
            v += widget.localSize.x;
        }
        return v;
    }

    public float GetSizeY()
    {
        float v = 0;
        var sizeArr = transform.GetComponentsInChildren<UIWidget>();
        foreach (var widget in sizeArr)
        {
            v += widget.localSize.y;
        }
        return v;
    }
}
