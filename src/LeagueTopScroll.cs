/*
 * Shows the top players of the player's league from the root context's MyLeague.TopPlayers,
 * binding each recycled item's data context, informer card and click handler to the player at its
 * index. OnEnable injects dependencies, rebuilds the list and enables the grid anchor again three
 * frames later. OnInject makes Init the league-top update callback. LoadLabel, when assigned,
 * shows only while the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.GUI.src.informerBtns;
using EZData;
using IoC;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class LeagueTopScroll : InfiniteScroll, IInitialize
{
    public GameObject LoadLabel;
    
    [Inject]
    public ITopsDataManager TopsDataManager { private get; set; }

    public override void Init()
    {
        if (gameObject.activeInHierarchy)
        {
            if (LoadLabel != null)
            {
                LoadLabel.SetActive(GetDataCount() == 0);
            }
            base.Init();
            grid.Reposition();
            if (LoadLabel != null)
            {
                LoadLabel.SetActive(GetDataCount() == 0);
            }
        }
    }

    /// <summary>
    /// Waits three frames before enabling the anchor, which Init already enabled during the
    /// rebuild.
    /// </summary>
    private IEnumerator UpdateGridAncher()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        this.gridAncher.enabled = true;

    }

    private void OnEnable()
    {
        MonoInjection.Inject(this);
        Init();
        StartCoroutine(UpdateGridAncher());
    }

    public void OnInject()
    {
        // Assignment replaces any earlier handler rather than adding to it.
        TopsDataManager.OnLeagueTopUpdate = Init;
    }

    public override void Bind(int dataId, GameObject go)
    {
        // Without a league the item keeps its previous content.
        if (this.GetRootContext().MyLeague == null)
        {
            return;
        }

        var baseItemBufferNguiItemDataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (baseItemBufferNguiItemDataContext == null)
        {
            baseItemBufferNguiItemDataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        Context context = this.GetRootContext().MyLeague.TopPlayers.GetBaseItem(dataId);
        baseItemBufferNguiItemDataContext.SetContext(context);
        // Casts the context to TopPlayerContext and expects the prefab to have both
        // TopPlayerCardLeagueInformer and OnClickTopPlayer.
        go.GetComponent<TopPlayerCardLeagueInformer>().Bind((TopPlayerContext)context);
        go.GetComponent<OnClickTopPlayer>().Data = (TopPlayerContext)context;
        go.name = dataId.ToString();
    }

    public override int GetDataCount()
    {
        // A missing league counts as empty, which makes Init destroy every item.
        if (this.GetRootContext() != null && this.GetRootContext().MyLeague != null)
        {
            return this.GetRootContext().MyLeague.TopPlayers.Count;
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

    public override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
        this.mmController.HidePopUpInWindow();
        this.mmController.LastBindPopUpInWindowID = null;
    }
}
