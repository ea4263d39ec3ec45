using UnityEngine;

/// <summary>
/// The project's table on NGUI's UITable: lays its active children out in one column, each below the one
/// before by its widget height plus the padding.
/// </summary>
public class UINewTable : UITable
{
    public override void Reposition()
    {
        float y = 0f;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
                continue;
            Vector3 pos = child.localPosition;
            child.localPosition = new Vector3(pos.x, -y, pos.z);
            UIWidget widget = child.GetComponent<UIWidget>();
            y += (widget != null ? widget.height : 0f) + padding.y;
        }
    }
}
