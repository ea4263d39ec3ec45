/*
 * Infinite scroll of the mission window's star rows; each row object is bound by data id to a
 * MissionStarContext through MissionItemBind. It rebuilds in Start and on each later enable, and
 * skips rebuilding while inactive in the hierarchy.
 */
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class MissionScroll : InfiniteScroll
{
    /// <summary>
    /// Set in Start so that OnEnable does not initialise before base.Start has run.
    /// </summary>
    private bool isStart;

    public override void Start()
    {
        this.isStart = true;
        base.Start();
        Init();
    }

    public override void Init()
    {
        if (!gameObject.activeInHierarchy)
            return;
        base.Init();
        this.grid.Reposition();
    }

    private void OnEnable()
    {
        if (!this.isStart)
            return;
        this.Init();
    }

    public override void Bind(int dataId, GameObject go)
    {
        MissionStarContext baseItem = (MissionStarContext) this.GetRootContext()
            .MissionWin.Stars.GetBaseItem(dataId);
        // The row's data id is written into the context before binding.
        baseItem.id = dataId;
        go.GetComponent<MissionItemBind>().missionScroll = this;
        go.GetComponent<MissionItemBind>().Bind(baseItem);
        go.name = dataId.ToString();
    }

    public override int GetDataCount()
    {
        // Returns 0 while there is no root model, so nothing is bound.
        if (this.GetRootModel() != null)
            return this.GetRootContext().MissionWin.Stars.Count;
        return 0;
    }

    public override GameObject AddChild()
    {
        GameObject gameObject = base.AddChild();
        BufferNguiItemDataContext dataContext = gameObject.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null)
            dataContext = gameObject.AddComponent<BufferNguiItemDataContext>();
        return gameObject;
    }

    /// <summary>
    /// Clears IsSelect on every mission in the model, including those whose rows are not shown. It
    /// then has each row object hide its planets' arrows.
    /// </summary>
    public void UnselectPlanets()
    {
        for (int index = 0; index < this.GetRootContext().MissionWin.Missions.Count; ++index)
            this.GetRootContext().MissionWin.Missions.GetItem(index).IsSelect = false;
        foreach (GameObject itemsGo in this.itemsGo)
            itemsGo.GetComponent<MissionItemBind>().UnselectPlanets();
    }

    protected override float GetDistToTop()
    {
        return base.GetDistToTop();
    }
}
