/*
 * Sets up an edit-mode shop with six fixed pages, one per product type, and replaces the
 * notification methods of ShopContext with empty ones. The first Init builds each page, adds it to
 * Pages and loads its table. Later calls only reload.
 */
using System;
using Assets.GUI.src.veR;
using ru.albevex.orbix.world.managers;

public class EditModeShopContext : ShopContext
{
    public override void Init()
    {
        // isLoaded, set once the pages are built, keeps them from being added twice when Init runs
        // again.
        if (!isLoaded)
        {
            ShopPageContext frontDecorationState = NdataContextFactory.Build(() => new ShopPageContext()
            {
                Name = "FrontDecorations",
                ProdyctTypeInt = (int)Veranda.Product.Type.FRONT_DECORATIONS
            });
            Pages.Add(frontDecorationState);
            frontDecorationState.ReloadTable();

            ShopPageContext backDecorationState = NdataContextFactory.Build(() => new ShopPageContext()
            {
                Name = "BackDecorations",
                ProdyctTypeInt = (int)Veranda.Product.Type.BACK_DECORATIONS
            });
            Pages.Add(backDecorationState);
            backDecorationState.ReloadTable();

            ShopPageContext obstaclesState = NdataContextFactory.Build(() => new ShopPageContext()
            {
                Name = "Obstacles",
                ProdyctTypeInt = (int)Veranda.Product.Type.OBSTACLES
            });
            Pages.Add(obstaclesState);
            obstaclesState.ReloadTable();

            ShopPageContext terrainTypesState = NdataContextFactory.Build(() => new ShopPageContext()
            {
                Name = "TerrainTypes",
                ProdyctTypeInt = (int)Veranda.Product.Type.TERRAIN_TYPES
            });
            Pages.Add(terrainTypesState);
            terrainTypesState.ReloadTable();

            ShopPageContext priorityTargets3State = NdataContextFactory.Build(() => new ShopPageContext()
            {
                Name = "PriorityTarget3",
                ProdyctTypeInt = (int)Veranda.Product.Type.PRIORITY_TARGET_3
            });
            Pages.Add(priorityTargets3State);
            priorityTargets3State.ReloadTable();

            ShopPageContext formWIState = NdataContextFactory.Build(() => new ShopPageContext()
            {
                Name = "FormWI",
                ProdyctTypeInt = (int)Veranda.Product.Type.FORM_W1
            });
            Pages.Add(formWIState);
            formWIState.ReloadTable();

            isLoaded = true;
        }
        else
            ReloadTable();


        // Reselects the page that was current before, and falls back to the page at index 0 when
        // none is set.
        if (CurrenrPage != null)
        {
            SelectPage(CurrenrPage);
        }
        else
        {
            SelectPageId(0);
        }
    }

    /// <summary>
    /// This override and the two below are empty, so this shop does no notification updating,
    /// syncing or removal of its own.
    /// </summary>
    public override void UpdateNotifications()
    {
    }

    protected override void SyncNotifications()
    {
    }

    protected override void RemoveNotifications(ShopPageContext page)
    {
    }
}
