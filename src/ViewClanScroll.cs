/*
 * An infinite-scroll list of the members of the clan shown in ClanWindow. When that clan is the
 * player's own and MyClan is loaded, rows and the count come from MyClan.Players; otherwise they
 * come from SelectedClan.Players. Bind gives each row an NguiItemDataContext holding the member's
 * PlayerContext. Init rebuilds the list on enable and on each ClanModel.onUpdateClanSummary event,
 * showing LoadLabel while there is no data.
 */
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class ViewClanScroll : InfiniteScroll
{
    public GameObject LoadLabel;

    public override void Awake()
    {
        // Tops the table up to AwakeBuffer children. Every child, existing or new, then gets an
        // InfiniteScrollItem pointing back at this scroll and an NguiItemDataContext for Bind.
        int count = TableTransform.childCount;
        if (count < AwakeBuffer)
        {
            for (int i = count; i < AwakeBuffer; i++)
            {
                GameObject item = AddChild();
                itemsGo.Add(item);
            }
        }
        for (int i = 0; i < TableTransform.childCount; i++)
        {
            InfiniteScrollItem scrollItem = TableTransform.GetChild(i).GetComponent<InfiniteScrollItem>();

            if (scrollItem == null)
            {
                scrollItem = TableTransform.GetChild(i).gameObject.AddComponent<InfiniteScrollItem>();
            }
            scrollItem.scroll = this;
            NguiItemDataContext nguiContext = TableTransform.GetChild(i).GetComponent<NguiItemDataContext>();
            if (nguiContext == null)
            {
                nguiContext = TableTransform.GetChild(i).gameObject.AddComponent<NguiItemDataContext>();
            }
        }
    }

    protected override float GetDistToBottom()
    {
        return base.GetDistToBottom() + TableTransform.localPosition.y - offsetGrid*2;
    }

    public override void Init()
    {
        // Does nothing while inactive; OnEnable calls Init again when the object becomes active.
        // The label is set both before and after base.Init, so it reflects the count once the list
        // is rebuilt.
        if (gameObject.activeInHierarchy)
        {
            LoadLabel.SetActive(GetDataCount() == 0);
            base.Init();
            grid.Reposition();
            LoadLabel.SetActive(GetDataCount() == 0);
        }
    }

    /// <summary>
    /// Returns the rank string of the first listed member who is not the local player, or an empty
    /// string if there is none.
    /// </summary>
    string TestGetOtherRank()
    {
        for (int i = 0; i < this.GetRootContext().ClanWindow.SelectedClan .Players.Count;i++ )
        if (this.GetRootContext().ClanWindow.SelectedClan.Players.GetItem(i).Id != this.GetRootContext().Player.Id)
        {
            return this.GetRootContext().ClanWindow.SelectedClan.Players.GetItem(i).StatusInClanStr; 
        }
        return string.Empty;
    }

    private void OnEnable()
    {
        Init();
    }

    public override void Start()
    {
        base.Start();
        // The subscription is removed in OnDestroy, so a destroyed list gets no further Init
        // calls.
        ClanModel.onUpdateClanSummary += Init;
    }

    void OnDestroy()
    {
        ClanModel.onUpdateClanSummary -= Init;
    }

    public void ReBindCard(int dataId)
    {
        // Only a row currently on screen is rebound. Visible rows cover StartDataId..EndDataId and
        // sit in itemsGo by offset: for example, StartDataId 10 and dataId 12 give itemsGo[2].
        if (StartDataId <= dataId && EndDataId >= dataId)
            if (itemsGo.Count != 0)
            {
                var nguiContext = itemsGo[dataId - StartDataId].GetComponent<NguiItemDataContext>();
                PlayerContext context = null;
                if (this.GetRootContext().ClanWindow.SelectedClan.ClanId == this.GetRootContext().Player.ClanId)
                    context = this.GetRootContext().MyClan.Players.GetItem(dataId);
                else
                    context = this.GetRootContext().ClanWindow.SelectedClan.Players.GetItem(dataId);
                
                nguiContext.SetContext(context);
            }
    }

    public override void Bind(int dataId, GameObject go)
    {
        var nguiContext = go.GetComponent<NguiItemDataContext>();
        if (nguiContext == null)
        {
            nguiContext = go.AddComponent<NguiItemDataContext>();
        }
        
        PlayerContext context = null;
        // MyClan is used only when the player has a clan (ClanId is not -1), MyClan exists, and
        // the selected clan is the player's own.
        if (this.GetRootContext().Player.ClanId != -1 && this.GetRootContext().MyClan != null && this.GetRootContext().ClanWindow.SelectedClan.ClanId == this.GetRootContext().Player.ClanId)
            context = this.GetRootContext().MyClan.Players.GetItem(dataId);
        else
            context = this.GetRootContext().ClanWindow.SelectedClan.Players.GetItem(dataId);
        nguiContext.SetContext(context);
        // The row GameObject is renamed to its data index.
        go.name = dataId.ToString();

    }

    public override int GetDataCount()
    {
        // Returns 0 while the root context, ClanWindow or its selected clan is missing; the else
        // pairs with the inner if.
        if (this.GetRootContext() != null && this.GetRootContext().ClanWindow != null && this.GetRootContext().ClanWindow.SelectedClan!= null)
            if (this.GetRootContext().MyClan != null && this.GetRootContext().ClanWindow.SelectedClan.ClanId == this.GetRootContext().Player.ClanId)
                return this.GetRootContext().MyClan.Players.Count;
            else
                return this.GetRootContext().ClanWindow.SelectedClan.Players.Count;

        return 0;
    }

    public override GameObject AddChild()
    {
        GameObject go = base.AddChild();

        var nguiContext = go.GetComponent<NguiItemDataContext>();
        if (nguiContext == null)
        {
            nguiContext = go.AddComponent<NguiItemDataContext>();
        }

        return go;
    }

    public override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
        mmController.HidePopUpInWindow();
        // Dragging the list closes the member popup and clears the controller's record of which
        // row it was bound to.
        mmController.LastBindPopUpInWindowID = null;
    }
}
