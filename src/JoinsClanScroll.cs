/*
 * Fills the infinite scroll with the clans from the root context's ClanWindow and binds each
 * recycled item's data context to the clan at its index. The list is rebuilt on enable, at Start
 * and whenever ClanModel reports the join list updated. LoadLabel shows while there are no clans,
 * and dragging also closes the main menu's in-window popup.
 */
using EZData;
using IoC;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class JoinsClanScroll : InfiniteScroll
{
    public GameObject LoadLabel;

    /// <summary>
    /// Skipped while inactive in the hierarchy, because base Init starts coroutines, which Unity
    /// refuses on inactive objects. The label is set before and after the rebuild.
    /// </summary>
    public override void Init()
    {
        if (gameObject.activeInHierarchy)
        {
            LoadLabel.SetActive(GetDataCount() == 0);
            base.Init();
            grid.Reposition();
            LoadLabel.SetActive(GetDataCount() == 0);
        }
    }

    private void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Rebuilds whenever the join list updates; Start subscribes, and OnDestroy unsubscribes.
    /// </summary>
    public override void Start()
    {
        base.Start();
        ClanModel.onUpdateJoinClans += Init;
    }

    void OnDestroy()
    {
        ClanModel.onUpdateJoinClans -= Init;
    }

    public override void Bind(int dataId, GameObject go)
    {
        var baseItemBufferNguiItemDataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (baseItemBufferNguiItemDataContext == null)
        {
            baseItemBufferNguiItemDataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        // dataId indexes the clan collection, and the object's name becomes that index.
        baseItemBufferNguiItemDataContext.SetContext(this.GetRootContext().ClanWindow.Clans.GetBaseItem(dataId));

        go.name = dataId.ToString();
        var anchorContainer = go.GetComponent<AnchorContainer>();
        if (anchorContainer != null)
        {
            anchorContainer.UpdateAnchors();
        }
    }

    public override int GetDataCount()
    {
        if (this.GetRootContext() != null)
        {
            return this.GetRootContext().ClanWindow.Clans.Count;
        }
        return 0;
    }

    /// <summary>
    /// Gives each new item its data context as it is created, so Bind finds one.
    /// </summary>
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

    public override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
        this.mmController.HidePopUpInWindow();
        this.mmController.LastBindPopUpInWindowID = null;
    }
}
