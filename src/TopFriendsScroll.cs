/*
 * Infinite scroll of the friends leaderboard, paged by an injected data manager. Binding the last
 * loaded entry asks the manager for more. The manager calls back to rebuild on the first page,
 * refresh the table on a new page, or rebind one entry. A loading label stays visible while the
 * list is empty.
 */
using IoC;
using ru.albevex.orbix;
using ru.albevex.orbix.socialNetworks;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class TopFriendsScroll : InfiniteScroll, IInitialize
{
    public GameObject LoadLabel;

    [Inject]
    public IFriendsTopDataManager FriendsTopDataManager { get; set; }

    public override void Init()
    {
        if (gameObject.activeInHierarchy)
        {
            // The label is set from the count both before and after the rebuild, so it shows only
            // while no friends are loaded.
            LoadLabel.SetActive(this.GetDataCount() == 0);
            base.Init();
            grid.Reposition();
            LoadLabel.SetActive(this.GetDataCount() == 0);
        }
    }

    void OnEnable()
    {
        // Init runs before injection here, so on each enable the callbacks below are assigned
        // after the first rebuild.
        Init();

        MonoInjection.Inject(this);
    }

    public void OnInject()
    {
        // The callbacks are assigned with =, which replaces whatever the manager held, so only the
        // most recently injected scroll receives them.
        FriendsTopDataManager.OnTopFriendsLoadFirstPage = Init;
        FriendsTopDataManager.OnTopFriendsLoadNewPage = () =>
        {
            // A new page is handled by calling UpdateTable twice with opposite vertical offsets,
            // not by a full rebuild.
            base.UpdateTable(new Vector2(100, -100));
            base.UpdateTable(new Vector2(100, 100));
        };
        FriendsTopDataManager.OnTopFriendsRebind = BindData;
    }

    private void BindData(int dataId)
    {
        // Only entries in the visible range are rebound. With StartDataId 10, EndDataId 19 and
        // dataId 12, the object at itemsGo[2] is rebound.
        if (dataId >= StartDataId && dataId <= EndDataId)
        {
            int intComponents = dataId - StartDataId;
            Bind(dataId, itemsGo[intComponents]);
        }
    }

    public override void Bind(int dataId, GameObject go)
    {
        BufferNguiItemDataContext dataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null)
        {
            dataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        TopFriendContext topFriendContext =
             (TopFriendContext)this.GetRootContext().ClanWindow.TopFriends.GetBaseItem(dataId);
        go.GetComponent<TopFriendCard>().Bind(topFriendContext);
        go.GetComponent<Assets.GUI.src.informerBtns.OnClickTopPlayer>().Data = topFriendContext;
        go.GetComponent<OnClickTopFriends>().Data = topFriendContext;

        go.name = dataId.ToString();

        // Binding the last loaded entry requests the next page: with 50 friends loaded, binding id
        // 49 calls GetTopFriends.
        if (dataId == this.GetRootContext().ClanWindow.TopFriends.Count - 1)
        {
            FriendsTopDataManager.GetTopFriends();
        }
    }

    public override int GetDataCount()
    {
        if (this.GetRootModel() != null)
        {
            return this.GetRootContext().ClanWindow.TopFriends.Count;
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
}
