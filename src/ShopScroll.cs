/*
 * Infinite scroll of the current shop page's items, read through GetShopContext, which subclasses
 * can override to use another shop context. It rebuilds on enable and whenever the current-page
 * variable changes. StartInit rebuilds and repositions the grid without the active check.
 */
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class ShopScroll : InfiniteScroll
{
    protected virtual ShopContext GetShopContext()
    {
        return this.GetRootContext().Shop;
    }

    public void StartInit()
    {
        // Unlike Init, this does not check activeInHierarchy and it also repositions the grid.
        base.Init();

        grid.Reposition();
    }

    public override void Init()
    {
        if (!gameObject.activeInHierarchy)
            return;
        base.Init();
    }

    void OnEnable()
    {
        Init();
    }

    public override void Start()
    {
        base.Start();
        // The handler is removed in OnDestroy only while a root context exists.
        GetShopContext().CurrenrPageEzVariableContext.OnChange += Init;
    }

    void OnDestroy()
    {
        if (this.GetRootContext() != null)
        {
            GetShopContext().CurrenrPageEzVariableContext.OnChange -= Init;
        }
    }

    public override void Bind(int dataId, GameObject go)
    {
        // data must be set before ShopBind.Bind, which reads it. The same id also selects the base
        // item stored in the data context below.
        go.GetComponent<ShopBind>().data = GetShopContext().CurrenrPage.Items.GetItem(dataId);
        go.GetComponent<ShopBind>().Bind();
        BufferNguiItemDataContext dataContext = go.GetComponent<BufferNguiItemDataContext>();
        if (dataContext == null)
        {
            dataContext = go.AddComponent<BufferNguiItemDataContext>();
        }
        dataContext.SetContext(GetShopContext().CurrenrPage.Items.GetBaseItem(dataId));
        go.name = dataId.ToString();

    }

    public override int GetDataCount()
    {
        // Returns 0 while there is no root model.
        if (this.GetRootModel() != null)
        {
            return GetShopContext().CurrenrPage.Items.Count;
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
}
