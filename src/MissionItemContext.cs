/*
 * One entry in the mission list: bindable flags, stars, sprites, chest data and reward resources
 * for a mission, plus three actions. SetResourceData rebuilds Resources from a server array.
 * OpenChest asks the server to open the mission's chest and hands the reply's chest to the root's
 * OpenShepContext. Attack switches the attack manager to mission mode and requests the mission
 * start. The injected services must be set before these actions run, and OpenChest and Attack also
 * read the root context through GetRootContext.
 */
using EZData;
using IoC;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using Albevex.Serialization;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.network;
using ru.albevex.orbix.unils.extensions;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;

public class MissionItemContext : Context
{
    private readonly Property<bool> _privateHaveChestProperty = new Property<bool>();
    private readonly Property<int> _privateChestIdProperty = new Property<int>();
    private readonly Property<bool> _privateIsFirstProperty = new Property<bool>();
    private readonly Property<bool> _privateIsEvenProperty = new Property<bool>();
    private readonly Property<int> _privateIdProperty = new Property<int>();
    private readonly Property<bool> _privateIsPassedProperty = new Property<bool>();
    private readonly Property<bool> _privateIsPassedOrFirstNotPassedProperty = new Property<bool>();
    private readonly Property<bool> _privateIsFirstNotPassedProperty = new Property<bool>();
    private readonly Property<int> _privateStarsProperty = new Property<int>();
    private readonly Collection<ResourceContext> _privateResources = new Collection<ResourceContext>();
    private readonly Property<bool> _privateIsSelectProperty = new Property<bool>();
    private readonly Property<string> _privatePlanetSpriteProperty = new Property<string>();
    private readonly Property<string> _privateStar1SpriteProperty = new Property<string>();
    private readonly Property<string> _privateStar2SpriteProperty = new Property<string>();
    private readonly Property<string> _privateStar3SpriteProperty = new Property<string>();

    /// <summary>
    /// Sets the three selection flags through their properties, so each starts as an explicit false
    /// rather than whatever the property holds by default.
    /// </summary>
    public MissionItemContext()
    {
        IsSelect = false;
        IsFirstNotPassed = false;
        IsPassedOrFirstNotPassed = false;
    }

    /// <summary>
    /// Builds the ResourceContext objects in SetResourceData.
    /// </summary>
    [Inject]
    public INdataContextFactory NdataContextFactory { protected get; set; }
    [Inject]
    public IAttackManager AttackManager { get; set; }
    [Inject]
    public IGameManager GameManager { protected get; set; }
    [Inject]
    public ISoundManager SoundManager { protected get; set; }
    /// <summary>
    /// Carries the OpenMissionChest request, and its reply arrives in the callback given to
    /// SendMessage.
    /// </summary>
    [Inject]
    public IConnection MainConnection { get; set; }

    /// <summary>
    /// HaveChest and ChestId are stored separately. OpenChest sends ChestId without checking
    /// HaveChest.
    /// </summary>
    public Property<bool> HaveChestProperty
    {
        get { return _privateHaveChestProperty; }
    }



    public bool HaveChest
    {
        get { return HaveChestProperty.GetValue(); }
        set { HaveChestProperty.SetValue(value); }
    }


    public Property<int> ChestIdProperty
    {
        get { return _privateChestIdProperty; }
    }



    public int ChestId
    {
        get { return ChestIdProperty.GetValue(); }
        set { ChestIdProperty.SetValue(value); }
    }


    public Property<bool> IsFirstProperty
    {
        get { return _privateIsFirstProperty; }
    }



    public bool IsFirst
    {
        get { return IsFirstProperty.GetValue(); }
        set { IsFirstProperty.SetValue(value); }
    }


    public Property<bool> IsEvenProperty
    {
        get { return _privateIsEvenProperty; }
    }

    public bool IsEven
    {
        get { return IsEvenProperty.GetValue(); }
        set { IsEvenProperty.SetValue(value); }
    }


    public Property<int> IdProperty
    {
        get { return _privateIdProperty; }
    }



    /// <summary>
    /// The mission id, sent in both the chest request and the mission start request.
    /// </summary>
    public int Id
    {
        get { return IdProperty.GetValue(); }
        set { IdProperty.SetValue(value); }
    }


    public Property<bool> IsPassedProperty
    {
        get { return _privateIsPassedProperty; }
    }



    public bool IsPassed
    {
        get { return IsPassedProperty.GetValue(); }
        set { IsPassedProperty.SetValue(value); }
    }


    /// <summary>
    /// IsPassedOrFirstNotPassed and IsFirstNotPassed are not computed from IsPassed here. Whoever
    /// fills the list sets them for each entry.
    /// </summary>
    public Property<bool> IsPassedOrFirstNotPassedProperty
    {
        get { return _privateIsPassedOrFirstNotPassedProperty; }
    }



    public bool IsPassedOrFirstNotPassed
    {
        get { return IsPassedOrFirstNotPassedProperty.GetValue(); }
        set { IsPassedOrFirstNotPassedProperty.SetValue(value); }
    }


    public Property<bool> IsFirstNotPassedProperty
    {
        get { return _privateIsFirstNotPassedProperty; }
    }



    public bool IsFirstNotPassed
    {
        get { return IsFirstNotPassedProperty.GetValue(); }
        set { IsFirstNotPassedProperty.SetValue(value); }
    }


    public Property<int> StarsProperty
    {
        get { return _privateStarsProperty; }
    }



    /// <summary>
    /// Stored apart from the three star sprite names, so setting it does not change them.
    /// </summary>
    public int Stars
    {
        get { return StarsProperty.GetValue(); }
        set { StarsProperty.SetValue(value); }
    }


    public Collection<ResourceContext> Resources
    {
        get { return _privateResources; }
    }


    public Property<bool> IsSelectProperty
    {
        get { return _privateIsSelectProperty; }
    }



    public bool IsSelect
    {
        get { return IsSelectProperty.GetValue(); }
        set { IsSelectProperty.SetValue(value); }
    }

    public Property<string> PlanetSpriteProperty
    {
        get { return _privatePlanetSpriteProperty; }
    }



    public string PlanetSprite
    {
        get { return PlanetSpriteProperty.GetValue(); }
        set { PlanetSpriteProperty.SetValue(value); }
    }


    public Property<string> Star1SpriteProperty
    {
        get { return _privateStar1SpriteProperty; }
    }



    public string Star1Sprite
    {
        get { return Star1SpriteProperty.GetValue(); }
        set { Star1SpriteProperty.SetValue(value); }
    }


    public Property<string> Star2SpriteProperty
    {
        get { return _privateStar2SpriteProperty; }
    }



    public string Star2Sprite
    {
        get { return Star2SpriteProperty.GetValue(); }
        set { Star2SpriteProperty.SetValue(value); }
    }


    public Property<string> Star3SpriteProperty
    {
        get { return _privateStar3SpriteProperty; }
    }



    public string Star3Sprite
    {
        get { return Star3SpriteProperty.GetValue(); }
        set { Star3SpriteProperty.SetValue(value); }
    }

    /// <summary>
    /// Clears first, so each call replaces the list instead of appending to it. Entries with amount
    /// zero are skipped, so only resources present in the mission appear, and any non-zero amount,
    /// negative included, is kept. Example: a map with amounts 5 and 0 yields one ResourceContext
    /// whose MaxValue and CurrentValue are both 5.
    /// </summary>
    public void SetResourceData(int[] serverArr)
    {
        Resources.Clear();
        var rm = ResourceMap.FromServerArray(serverArr);
        foreach (var res in rm)
        {
            if (res.Value == 0)
                continue;
            // Each context is built through NdataContextFactory. Its category is the resource
            // type's Category cast to int, and its name is the type's ToString.
            ResourceContext resCtx = NdataContextFactory.Build(() =>
                new ResourceContext
                {
                    MaxValue = res.Value,
                    CurrentValue = res.Value,
                    ResourceType = res.Key,
                    Category = (int)res.Key.Category,
                    Name = res.Key.ToString(),
                });
            Resources.Add(resCtx);
        }
    }

    public void OpenChest()
    {
        // The request names both the chest and the mission. Nothing in this context changes when
        // it is sent, only when an OpenMissionChestResponse comes back.
        MainConnection.SendMessage(new OpenMissionChest
        {
            chestId = this.ChestId,
            missionId = this.Id
        }, cmd =>
        {
            // The cast yields null for any other reply type, and such a reply is then ignored.
            var response = cmd as OpenMissionChestResponse;
            if (response == null)
                return;
            this.GetRootContext().OpenShepContext.Init(response.chest);
        });
    }

    /// <summary>
    /// Steps run in this order: start sound, the mission window's OnPlayMission callback,
    /// mission-mode flags, root Attack context init, then the start request. The flags are set
    /// before Attack.Init and RequestStartMission, so anything in those steps that reads them sees
    /// mission mode, not PvP.
    /// </summary>
    public void Attack()
    {
        SoundManager.PlayOnce(SoundTrigger.Start_Battle, true);
        this.GetRootContext().MissionWin.OnPlayMission.TryCall();
        AttackManager.IsMissions = true;
        AttackManager.IsPVP = false;
        this.GetRootContext().Attack.Init();
        GameManager.RequestStartMission(Id);
    }
}
