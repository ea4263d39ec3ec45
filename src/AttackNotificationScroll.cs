/*
 * Feeds the attackers list of the attack-notification window into the shared InfiniteScroll,
 * giving each recycled row a BufferNguiItemDataContext that points at one attacker. InfiniteScroll
 * takes the length from GetDataCount and fills rows through Bind. Enabling the object rebuilds the
 * list, and dragging closes any popup open in the window.
 */
using UnityEngine;
using ru.albevex.orbix.unils.extensions;

public class AttackNotificationScroll:InfiniteScroll {
    
    public AttackNotificationScroll() {
    }
    
    public override void Init() {
        // Init does nothing while the object is inactive in the hierarchy; OnEnable runs it again
        // once the object is active.
        if (!base.gameObject.activeInHierarchy) {
        } else {
            base.Init();
            grid.Reposition();
        }
        return;
    }
    
    private void OnEnable() {
        this.Init();
        return;
    }
    
    public override void Bind(int dataId, GameObject go) {
        BufferNguiItemDataContext dataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null) {
            dataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        // The data id goes straight to GetBaseItem, without the reversal used by the chat and log
        // scrolls.
        dataContext.SetContext(this.GetRootContext().AttackNotificationWindow.Attackers.GetBaseItem(dataId));
        go.name = dataId.ToString();
        return;
    }
    
    public override int GetDataCount() {
        if (this.GetRootContext() != null) {
            return this.GetRootContext().AttackNotificationWindow.Attackers.Count;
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
    
    public override void OnDrag(Vector2 delta) {
        base.OnDrag(delta);
        mmController.HidePopUpInWindow();
        mmController.LastBindPopUpInWindowID = null;
        return;
    }
}
