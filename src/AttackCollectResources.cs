/*
 * Produces battle resources for a building on a repeating timer. SetLevel reads the level's
 * generation period and amount from game data, then Init arms a cooldown and finds or creates the
 * shared PriceContext that displays this resource. Each time the cooldown fires, Collect credits
 * loot to the attack manager, flagged by whether the building stands on player terrain. On player
 * terrain it also shows a pickup effect and raises the displayed total. Collect re-arms the
 * cooldown itself, and OnDestroy cancels the pending one.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using Assets.GUI.src.ndata;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;

public class AttackCollectResources : MonoBehaviour, IoC.IInitialize
{
    public ResourceTypeEnum resourceType;
    public ResourceType type;

    [IoC.Inject]
    public IEffectFactory EffectFactory { protected get; set; }
    [IoC.Inject]
    public ICooldownManager CooldownManager { protected get; set; }
    [IoC.Inject]
    public IAttackTerrainManager AttackTerrainManager { protected get; set; }
    [IoC.Inject]
    public IAttackManager AttackManager { protected get; set; }
    [IoC.Inject]
    public IGameDataManager GameDataManager { protected get; set; }

    private PriceContext context;

    private ICooldownItem cooldownItem;

    public void SetLevel(int id, int lvl)
    {
        // Level 0 is read as level 1, so a zero level still gets a period and an amount.
        ResourceBuildingData data = GameDataManager.GetBuildingData<ResourceBuildingData>(id, lvl == 0 ? 1 : lvl);
        BattleGenPeriod = data.BattleGenPeriod;
        BattleGenAmount = data.BattleGenAmount;
        
        Init();
    }

    void Start()
    {
    }

    public void OnInject()
    {
    }

    public void Init()
    {
        // The cooldown calls Collect once, and Collect schedules the next one, so the chain lasts
        // only while Collect keeps re-arming it.
        cooldownItem = CooldownManager.AddCooldown(BattleGenPeriod, null, Collect, 0f, Time.fixedDeltaTime);

        ResourceType rt = ResourceType.ResourceTypes[resourceType];
        AttackPVPContext ctx = RootModel.instance.rootContext.AttackPVP;
        string icon = IconKeyMap.Format("Icon_Single_{0}", rt);
        // Every entry is scanned and the last one with a matching icon is kept, so duplicates
        // resolve to the later item.
        for (int i = 0; i < ctx.Resources.Count; i++)
        {
            if (ctx.Resources.GetItem(i).Icon == icon)
            {
                context = ctx.Resources.GetItem(i);
            }
        }

        if (context == null)
        {
            context = new PriceContext() { Icon = icon, Value = 0, ColorPrice = Color.white };
            ctx.Resources.Add(context);
        }

        type = ResourceType.FromString(resourceType.ToString());
    }

    private void Collect()
    {
        // Returning here also skips re-arming below, which ends the collection chain once the
        // battle is over.
        if (AttackManager.IsBattleEnd) return;
        bool isPlayer = AttackTerrainManager.IsPlayerTerrain(transform.position, false);
        if (isPlayer)
        {
            EffectFactory.CreateEffectFromPool<CollectResourcesEffect>(gameObject)
                .Init(ResourceType.ResourceTypes[resourceType], 1, false);
            // With BattleGenAmount 10, the displayed value goes 0, 10, 20 over two collections on
            // player terrain.
            context.Value += BattleGenAmount;
        }
        
        if (isPlayer)
        {
            AttackManager.AddLootResource(type, BattleGenAmount, true);
        }
        else
        {
            AttackManager.AddLootResource(type, BattleGenAmount, false);
        }
        cooldownItem = CooldownManager.AddCooldown(BattleGenPeriod, null, Collect, 0f, Time.fixedDeltaTime);
    }

    void OnDestroy()
    {
        if (CooldownManager != null)
        {
            CooldownManager.RemoveCooldown(cooldownItem);
        }
    }

    public int BattleGenPeriod;
    public int BattleGenAmount;
}
