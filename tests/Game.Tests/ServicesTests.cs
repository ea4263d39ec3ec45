/*
 * Unit tests for the cooldown manager, the game data lookups and the player profile manager, run
 * without a host. Fake<T> builds interface proxies that answer only what a test's handler returns
 * and give defaults for everything else. LoadedData reads the game's shipped JSON into
 * DataProvider and then initializes a GameDataManager. NewPlayer wires a UserProfileManager to
 * fakes plus that data before it sets the profile up from a structure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using Xunit;

public class ServicesTests
{
    // Answers only what a test asks; everything else returns its default.
    public class Fake<T> : DispatchProxy
    {
        public Func<MethodInfo, object[], object> Handler;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            object result = Handler == null ? null : Handler(method, args);
            // Null cannot stand for a value-type result, so a default instance is made instead;
            // void is excluded because it has no instance.
            if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                return Activator.CreateInstance(method.ReturnType);
            return result;
        }

        public static T Make(Func<MethodInfo, object[], object> handler = null)
        {
            // DispatchProxy.Create needs T to be an interface. The object it returns is really a
            // Fake<T>, so it is cast through object to set the handler.
            T proxy = Create<T, Fake<T>>();
            ((Fake<T>)(object)proxy).Handler = handler;
            return proxy;
        }
    }

    // The data file that ships with the game: src/Resources/GameData.json, found from this file's path.
    static string DataFile([CallerFilePath] string here = "")
    {
        // CallerFilePath gives this source file's path at compile time; two levels up from its
        // folder is the folder that holds src.
        return Path.Combine(Path.GetDirectoryName(here), "..", "..", "src", "Resources", "GameData.json");
    }

    static GameDataManager LoadedData()
    {
        // The JSON text is loaded into DataProvider before the manager is created and initialized.
        // Each call reads the file again.
        DataProvider.LoadFrom(File.ReadAllText(DataFile()));
        var data = new GameDataManager();
        data.Initialize();
        return data;
    }

    [Fact]
    public void CooldownCallsBackAfterItsTimeAndSyncMovesItOn()
    {
        var manager = new CooldownManager();
        int ended = 0, ticks = 0;
        manager.AddCooldown(1f, () => ticks++, () => ended++);
        // Steps is the number of fixed updates in one second; with a fixedDeltaTime of 0.02 that
        // is 50. After 48 updates the cooldown has not ended, and after 51 it has ended once.
        int steps = (int)Math.Round(1f / UnityEngine.Time.fixedDeltaTime);
        for (int i = 0; i < steps - 2; i++) manager.Update();
        Assert.Equal(0, ended);
        for (int i = 0; i < 3; i++) manager.Update();
        Assert.Equal(1, ended);
        Assert.Equal(1, ticks);

        int laterEnded = 0;
        ICooldownItem item = manager.AddCooldown(10f, null, () => laterEnded++);
        // Syncing to a time 4 seconds in the past moves the 10-second cooldown on by about 4
        // seconds, leaving about 6. Syncing 7 seconds back then carries it past its end, so its
        // callback runs and it is removed.
        manager.Sync(DateTime.Now.AddSeconds(-4));
        Assert.InRange(item.GetTimeLeft(), 5.9f, 6.1f);
        manager.Sync(DateTime.Now.AddSeconds(-7));
        Assert.Equal(1, laterEnded);
        Assert.Null(manager.GetById(item.Id));
    }

    [Fact]
    public void InfinityCooldownOnlyTicksAndRemovedCooldownNeverEnds()
    {
        var manager = new CooldownManager();
        int ticks = 0, ended = 0;
        manager.AddInfinityCooldown(() => ticks++, 0.5f);
        ICooldownItem removed = manager.AddCooldown(0.1f, null, () => ended++);
        // The cooldown is removed before the sync, so its end callback never runs even though 3
        // seconds pass.
        manager.RemoveCooldown(removed);
        manager.Sync(DateTime.Now.AddSeconds(-3));
        Assert.InRange(ticks, 5, 6); // one tick per half second of fixed steps
        Assert.Equal(0, ended);
    }

    [Fact]
    public void GameDataAnswersTheLookupsOfTheJobs()
    {
        var data = LoadedData();
        var townHall2 = data.GetBuildingData<BuildingData>(BuildingType.TownHall.BuildingTypeId, 2);
        ResourceMap cost = data.GetBuildingCost(townHall2);
        Assert.Equal(1000, cost[ResourceType.Gold]);
        Assert.Equal(1000, cost[ResourceType.Wood]);
        Assert.Equal(20, data.GetBuildingData<ArmyBuildingData>(BuildingType.ArmyCamp.BuildingTypeId, 1).TroopCapacity);
        Assert.Equal(2, data.GetUnit(2, 1).TypeID);
        Assert.Equal(50, data.GetUnitCost(1, 2)[ResourceType.Bread]);
        Assert.Equal(10f, data.GetCommonData("MaxExpLevelWithBanner"));
        Assert.Equal(1, data.GetBuildingsCountForTHLevel(BuildingType.TownHall.BuildingTypeId, 1));
    }

    static UserProfileManager NewPlayer(int gems, int gold, int experience)
    {
        var manager = new UserProfileManager();
        var profile = new UserProfile { UserProfileManager = manager };
        profile.SetPlanet(Fake<IUserPlanet>.Make());
        // The proxy answers only the UserProfile property getter, with this profile; every other
        // member returns its default.
        manager.Profiles = Fake<IProfiles>.Make((m, a) => m.Name == "get_UserProfile" ? profile : null);
        manager.SoundManager = Fake<ISoundManager>.Make();
        manager.TopsDataManager = Fake<ITopsDataManager>.Make();
        manager.GameDataManager = LoadedData();
        // The profile is set up from the structure only after every dependency of the manager has
        // been assigned.
        profile.InitFromStructure(new UserProfileStructure { gem = gems, gold = gold, experience = experience, planet = new Planet() });
        return manager;
    }

    [Fact]
    public void ProfileManagerSpendsGemsAndChecksStorages()
    {
        var manager = NewPlayer(100, 500, 0);
        int shownGems = -1;
        manager.OnGemVariation = g => shownGems = g;
        // 100 gems minus 30 leaves 70, and the change callback receives the new total.
        manager.ChangeGems(-30);
        Assert.Equal(70, manager.GetGems());
        Assert.Equal(70, shownGems);

        List<ResourceType> unlocked = null;
        manager.OnUnlockedResourceTypeVariation = list => unlocked = list;
        // With 500 gold and no storage capacity added, gold counts as full. The first capacity
        // increase reports gold as unlocked; a later increase, while gold is already not full,
        // reports nothing.
        Assert.True(manager.IsAllStoragesFull(ResourceType.Gold));
        manager.ChangeCapacityValue(new ResourceMap { { ResourceType.Gold, 1000 } });
        Assert.Equal(new List<ResourceType> { ResourceType.Gold }, unlocked);
        Assert.False(manager.IsAllStoragesFull(ResourceType.Gold));
        unlocked = null;
        manager.ChangeCapacityValue(new ResourceMap { { ResourceType.Gold, 500 } });
        Assert.Null(unlocked);
    }

    [Fact]
    public void ExperienceCarriesAcrossLevels()
    {
        // Level n+1 needs n*50 experience: 175 from level 1 reaches level 3 with 25 left over.
        var manager = NewPlayer(0, 0, 175);
        Assert.Equal(3, manager.GetLevel());
        Assert.Equal(25, manager.GetExperience());
        // 25 plus 100 is 125, which is short of the 150 that level 4 needs, so the level stays at
        // 3.
        manager.AddExperience(100);
        Assert.Equal(3, manager.GetLevel());
        // Adding 60 makes 185; 150 of it goes to reaching level 4, which leaves 35.
        manager.AddExperience(60);
        Assert.Equal(4, manager.GetLevel());
        Assert.Equal(35, manager.GetExperience());
    }
}
