/*
 * Lists log entries from the root context's DefLogWindow collection, binding each recycled item's
 * data context to the entry at its index and refreshing its AnchorContainer. The grid object is
 * activated on enable before the rebuild and deactivated on disable. Dragging also closes the main
 * menu's in-window popup.
 */
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class LogScroll : InfiniteScroll
{
    /// <summary>
    /// Rebuilds only while active in the hierarchy, since base Init starts coroutines.
    /// </summary>
    public override void Init()
    {
        if (gameObject.activeInHierarchy)
        {
            base.Init();
            grid.Reposition();
        }
    }

    private void OnEnable()
    {
        if (this.grid != null)
        {
            grid.gameObject.SetActive(true);
        }
        Init();
    }

    private void OnDisable()
    {
        if (this.grid != null)
        {
            grid.gameObject.SetActive(false);
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Bind(int dataId, GameObject go)
    {
       
        var baseItemBufferNguiItemDataContext = go.GetComponent<BufferNguiItemDataContext>();
        if(baseItemBufferNguiItemDataContext==null)
        {
            baseItemBufferNguiItemDataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        // dataId indexes the log collection; the object is named after that index.
        baseItemBufferNguiItemDataContext.SetContext(this.GetRootContext().DefLogWindow.DefLogItemLogCol.GetBaseItem(dataId));
        go.name = dataId.ToString();
        var anchorContainer = go.GetComponent<AnchorContainer>();
        if(anchorContainer!=null)
        {
            anchorContainer.UpdateAnchors();
        }
    }

 

    public override int GetDataCount()
    {
        if (this.GetRootContext() != null)
        {
            return this.GetRootContext().DefLogWindow.DefLogItemLogCol.Count;
        }
        return 0;
    }

    public override GameObject AddChild()
    {
        GameObject child = base.AddChild();
        var baseItemBufferNguiItemDataContext = child.GetComponent<BufferNguiItemDataContext>();
        if (baseItemBufferNguiItemDataContext == null)
        {
            baseItemBufferNguiItemDataContext = child.AddComponent<BufferNguiItemDataContext>();
        }
        return child;
    }

    /// <summary>
    /// Besides scrolling, closes any in-window popup and clears the id it was bound to.
    /// </summary>
    public override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
        this.mmController.HidePopUpInWindow();
        this.mmController.LastBindPopUpInWindowID = null;
    }
}
