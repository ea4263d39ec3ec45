/*
 * Infinite scroll of the top players list from ClanWindow.TopPlayers. Each item gets a data
 * context, and its card, league informer and click handler all receive the same TopPlayerContext.
 * The injected tops data manager calls Init whenever the players list changes, and a loading label
 * shows while the list is empty.
 */
using IoC;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class TopPlayersScroll : InfiniteScroll, IInitialize
{
    public GameObject LoadLabel;

    [Inject]
    public ITopsDataManager TopsDataManager { get; set; }

    public override void Init()
    {
        if (gameObject.activeInHierarchy)
        {
            // Checked before and after the rebuild, so the label is visible only while no players
            // are loaded.
            LoadLabel.SetActive(this.GetDataCount() == 0);
            base.Init();
            grid.Reposition();
            LoadLabel.SetActive(this.GetDataCount() == 0);
        }
    }

    void OnEnable()
    {
        // Like the other top lists, OnEnable calls Init; the list is also built from
        // Start or from OnTopPlayersChanged.
        MonoInjection.Inject(this);
        Init();
    }

    public void OnInject()
    {
        // Assignment replaces any earlier handler, so only the most recently injected scroll is
        // told of changes.
        TopsDataManager.OnTopPlayersChanged = Init;
    }

    public override void Bind(int dataId, GameObject go)
    {
        BufferNguiItemDataContext dataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null)
        {
            dataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        // The cast throws if the list's item for this id is not a TopPlayerContext.
        TopPlayerContext topPlayerContext =
            (TopPlayerContext)this.GetRootContext().ClanWindow.TopPlayers.GetBaseItem(dataId);

        go.GetComponent<TopPlayerCard>().Bind(topPlayerContext);
        go.GetComponent<TopPlayerCardLeagueInformer>().Bind(topPlayerContext);
        go.GetComponent<Assets.GUI.src.informerBtns.OnClickTopPlayer>().Data = topPlayerContext;

        go.name = dataId.ToString();
    }

    public override int GetDataCount()
    {
        if (this.GetRootModel() != null)
        {
            // Returns 0 while there is no root model.
            return this.GetRootContext().ClanWindow.TopPlayers.Count;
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
        // Dragging closes any popup open in the window and forgets which item it was bound to.
        base.OnDrag(delta);
        mmController.HidePopUpInWindow();
        mmController.LastBindPopUpInWindowID = null;
    }
}
