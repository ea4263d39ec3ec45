/*
 * Lists the messages of the debug window's current page in an InfiniteScroll, with the last
 * message bound to data id 0. Init reads CurrentPage from the root context again on every call.
 * Enabling the object or a RefreshWindow event therefore picks up a page switch before the
 * rebuild.
 */
using UnityEngine;
using ru.albevex.orbix.unils.extensions;

public class DebugScroll:InfiniteScroll {
    
    private DebugPageContext CurrentPage;
    
    public DebugScroll() {
    }
    
    public override void Init() {
        // The page is cached before the activity check, so Bind and GetDataCount use the new page
        // even when the rebuild is skipped.
        CurrentPage = this.GetRootContext().DebugWindow.CurrentPage;
        if (base.gameObject.activeInHierarchy) {
            base.Init();
            table.Reposition();
        }
        return;
    }
    
    private void OnEnable() {
        this.Init();
        return;
    }
    
    public override void Start() {
        base.Start();
        // The handler is removed again in OnDestroy.
        DebugWindowContext.RefreshWindow += Init;
        return;
    }
    
    private void OnDestroy() {
        DebugWindowContext.RefreshWindow -= Init;
    }
    
    public override void Bind(int dataId, GameObject go) {
        BufferNguiItemDataContext dataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null) {
            dataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        dataContext.SetContext(CurrentPage.Messages.GetItem(this.GetDataCount() - dataId - 1));
        go.name = dataId.ToString();
        return;
    }
    
    public override int GetDataCount() {
        // The guard checks GetRootModel, then reads the page cached by the last Init.
        if (this.GetRootModel() != null) {
            return CurrentPage.Messages.Count;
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
    
    protected override float GetSize(int itemId) {
        // Row height is the widget height plus 50: a widget 100 high takes 150.
        return itemsGo[itemId].GetComponent<UIWidget>().localSize.y + 50F;
    }
}
