/*
 * Infinite scroll of the top clans list. It rebuilds on enable and whenever the injected tops data
 * manager reports changed clans, with a loading label while the list is empty. Each item gets a
 * data context, and its informer is bound to the TopClanContext for its id.
 */
using IoC;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class TopsClanScroll : InfiniteScroll, IInitialize
{
    public GameObject LoadLabel;

    [Inject]
    public ITopsDataManager TopsDataManager { private get; set; }

    public override void Init()
    {
        if (gameObject.activeInHierarchy)
        {
            LoadLabel.SetActive(this.GetDataCount() == 0);
            base.Init();
            grid.Reposition();
            LoadLabel.SetActive(this.GetDataCount() == 0);
        }
    }

    void OnEnable()
    {
        MonoInjection.Inject(this);
        // Injection comes first so the change callback is in place on every enable.
        Init();
    }

    public void OnInject()
    {
        // Assignment replaces any handler set earlier on this callback.
        TopsDataManager.OnTopClansChanged = Init;
    }

    public override void Bind(int dataId, GameObject go)
    {
        BufferNguiItemDataContext dataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null)
        {
            dataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        // The cast throws if the list's item for this id is not a TopClanContext.
        TopClanContext topClanContext =
            (TopClanContext)this.GetRootContext().ClanWindow.TopClans.GetBaseItem(dataId);

        go.GetComponent<TopClanCardInformer>().Bind(topClanContext);
        go.name = dataId.ToString();
    }

    public override int GetDataCount()
    {
        if (this.GetRootContext() != null)
        {
            // Returns 0 while there is no root context.
            return this.GetRootContext().ClanWindow.TopClans.Count;
        }
        else
        {
            return 0;
        }
    }

    public override GameObject AddChild()
    {
        GameObject gameObject = base.AddChild();
        BufferNguiItemDataContext dataContext = gameObject.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null)
        {
            dataContext = gameObject.AddComponent<BufferNguiItemDataContext>();
        }
        return gameObject;
    }

    public override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
        mmController.HidePopUpInWindow();
        mmController.LastBindPopUpInWindowID = null;
    }

    /// <summary>
    /// Adds the table's local y and subtracts two grid offsets. With a base distance of 300, y of
    /// 40 and offsetGrid of 20, the result is 300 + 40 - 40 = 300.
    /// </summary>
    protected override float GetDistToBottom()
    {
        return base.GetDistToBottom() + TableTransform.localPosition.y - offsetGrid * 2;
    }
}
