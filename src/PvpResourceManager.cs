/*
 * Places PvP loot storages and keeps the battle's resource counters in step with damage to them.
 * CreateStorage builds and fills a storage in a sector and registers it as a target. For the
 * player's own side it finds or adds the PriceContext in the AttackPVP resource list, matched by
 * icon name, and caches it in resourcesContext; it then reports the loot to AttackManager.
 * SetDamageStorage shifts loot between the sides and adjusts a cached counter, so a counter
 * changes only for resource types set up that way.
 */
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using Assets.GUI.src.ndata;
using UnityEngine;
using ru.albevex.orbix.world.managers;


public class PvpResourceManager : IPvpResourceManager
{
    [Inject]
    public ITargetManager TargetManager { protected get; set; }

    [Inject]
    public IAttackManager AttackManager { protected get; set; }



    /// <summary>
    /// Создаем хранищю
    /// </summary>
    /// <param name="lvl"></param>
    /// <param name="sector"></param>
    /// <param name="rt"></param>
    /// <param name="value"></param>
    public void CreateStorage(int lvl, PlanetSector sector, ResourceType rt, int value, bool isEnemy)
    {
        // The building type is fixed; the held resource comes from rt below, and the cast there
        // relies on CreateBuilding making a StorageBuilding for this id.
        sector.CreateBuilding(BuildingType.GoldStorage.BuildingTypeId, lvl, false);
        sector.GetBuilding().IsEnemy = isEnemy;
        TargetManager.AddBuilding(sector.GetBuilding());
        ((StorageBuilding)sector.GetBuilding()).SetResourceStorage(rt, value);

        if (!isEnemy)
        {
            AttackPVPContext AttackPVP = RootModel.instance.rootContext.AttackPVP;

            string name = IconKeyMap.Format("Icon_Single_{0}", rt);

            PriceContext priceCtx = null;

            // When several entries carry the same icon, the last match is kept.
            for (int i = 0; i < AttackPVP.Resources.Count; i++)
            {
                if (AttackPVP.Resources.GetItem(i).Icon == name)
                {
                    priceCtx = AttackPVP.Resources.GetItem(i);
                }
            }

            if (priceCtx == null)
            {
                priceCtx = new PriceContext();
                priceCtx.Icon = name;
                priceCtx.Value = 0;
                priceCtx.ColorPrice = Color.white;
                AttackPVP.Resources.Add(priceCtx);
            }

            // An existing counter is also zeroed and its dictionary entry replaced, so a second
            // storage of the same type restarts the count.
            priceCtx.Value = 0;
            resourcesContext[rt] = priceCtx;
        }



        AttackManager.AddLootResource(rt, value, isEnemy);


    }
    /// <summary>
    /// Получение урона от своих юнитов
    /// </summary>
    /// <param name="rt"></param>
    /// <param name="resourceVal"></param>
    public void SetDamageStorage(ResourceType rt, int resourceVal, bool isEnemy)
    {

        {
            // The side chosen by isEnemy gains resourceVal and the other side loses the same
            // amount.
            AttackManager.AddLootResource(rt, resourceVal, isEnemy);
            AttackManager.AddLootResource(rt, -resourceVal, !isEnemy);
            // The counter rises for isEnemy true and falls otherwise: 30 with isEnemy true adds 30
            // to counter.Value.
            if (isEnemy)
                resourceVal = -resourceVal;
            // Only the player's storages of a PvP battle have a counter (CreateStorage); a random attack's have none.
            PriceContext counter;
            if (resourcesContext.TryGetValue(rt, out counter))
                counter.Value -= resourceVal;
        }


    }

    Dictionary<ResourceType, PriceContext> resourcesContext = new Dictionary<ResourceType, PriceContext>();




}
