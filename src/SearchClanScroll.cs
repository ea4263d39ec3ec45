/*
 * Infinite scroll of clan search results from the clan window's SearchClans list. It rebuilds when
 * enabled and whenever the clan model reports changed results. When a search starts it rebuilds
 * and then shows a loading label, which the next rebuild hides again. Handlers added in Start are
 * removed in OnDestroy.
 */
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class SearchClanScroll : InfiniteScroll
{
    public GameObject LoadLabel;
        


    public override void Init()
    {
        if (gameObject.activeInHierarchy)
        {
            // Hiding the label here clears the loading state whenever new results trigger a
            // rebuild.
            LoadLabel.SetActive(false);
            base.Init();
            grid.Reposition();
        }
    }


    void OnEnable()
    {
        Init();
    }

    public override void Start()
    {
        base.Start();
        // These are static events on ClanModel, so removing them in OnDestroy stops calls into a
        // destroyed scroll.
        ClanModel.onChangeSearchClans += Init;
        ClanModel.onStartSearchClans += OnStartSearchClans;
    }

    void OnDestroy()
    {
        ClanModel.onChangeSearchClans -= Init;
        ClanModel.onStartSearchClans -= OnStartSearchClans;
    }

    private void OnStartSearchClans()
    {
        // Init hides LoadLabel, so the label must be switched on after it. It is shown even if
        // Init skipped the rebuild because the object was inactive.
        Init();
        LoadLabel.SetActive(true);
    }

    public override void Bind(int dataId, GameObject go)
    {
        BufferNguiItemDataContext dataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null)
        {
            dataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        // Each item receives only a data context holding the search result for its id.
        dataContext.SetContext(this.GetRootContext().ClanWindow.SearchClans.GetBaseItem(dataId));

        go.name = dataId.ToString();
    }

    public override int GetDataCount()
    {
        if (this.GetRootContext() != null)
        {
            return this.GetRootContext().ClanWindow.SearchClans.Count;
            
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
