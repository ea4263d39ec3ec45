/*
 * Shows the defence log messages of DefLogWindow in an InfiniteScroll, with the last message bound
 * to data id 0. Init rebuilds and then repositions whichever of grid and table is assigned. Start
 * subscribes Init to the change event of the log collection. Enabling and disabling the component
 * also turns the grid object on and off.
 */
using UnityEngine;
using ru.albevex.orbix.unils.extensions;

public class DefMessageScroll:InfiniteScroll {
    
    public DefMessageScroll() {
    }
    
    public override void Init() {
        if (!base.gameObject.activeInHierarchy) {
        } else {
            base.Init();
            if (grid != null) {
                grid.Reposition();
            }
            if (table != null) {
                table.Reposition();
            }
        }
        return;
    }
    
    private void OnEnable() {
        // The grid object is switched on before Init, so the grid.Reposition inside Init runs with
        // the grid active.
        if (grid != null) {
            grid.gameObject.SetActive(true);
        }
        this.Init();
        return;
    }
    
    private void OnDisable() {
        if (grid != null) {
            grid.gameObject.SetActive(false);
        }
        return;
    }
    
    public override void Start() {
        base.Start();
        // Rebuilds whenever the defence log collection changes. OnDestroy removes the handler.
        this.GetRootContext().DefLogWindow.OnChangeColl += Init;
        return;
    }
    
    private void OnDestroy() {
        // OnDestroy can run after the root context is gone, and in that case the removal is
        // skipped.
        if (this.GetRootContext() != null) {
            this.GetRootContext().DefLogWindow.OnChangeColl -= Init;
        }
    }
    
    public override void Bind(int dataId, GameObject go) {
        BufferNguiItemDataContext dataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null) {
            dataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        EZData.Collection<DefLogItemMsgContext> messages = this.GetRootContext().DefLogWindow.DefLogItemMsgCol;
        // Reverse index: with 5 log items, data id 0 reads item 4.
        DefLogItemMsgContext message = messages.GetItem(this.GetDataCount() - dataId - 1);
        dataContext.SetContext(message);
        go.name = dataId.ToString();
        return;
    }
    
    public override int GetDataCount() {
        if (this.GetRootContext() != null) {
            return this.GetRootContext().DefLogWindow.DefLogItemMsgCol.Count;
        }
        return 0;
    }
    
    public override GameObject AddChild() {
        GameObject child = base.AddChild();
        BufferNguiItemDataContext dataContext = child.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null) {
            dataContext = child.AddComponent<BufferNguiItemDataContext>();
        }
        return child;
    }
    
    /// <summary>
    /// A drag closes the popup in the window and clears its remembered id.
    /// </summary>
    public override void OnDrag(Vector2 delta) {
        base.OnDrag(delta);
        mmController.HidePopUpInWindow();
        mmController.LastBindPopUpInWindowID = null;
        return;
    }
}
