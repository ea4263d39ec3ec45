using System;
using System.IO;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.model;
using UnityEngine;
using Xunit;

// The edit mode, started with the host's option, as JobTests runs the host: the mission and units editors' files.
[Collection("Game statics")]
public class EditModeJobTests : IDisposable
{
    readonly JobTests job;

    public EditModeJobTests()
    {
        Host.EditMode = true;
        job = new JobTests();
    }

    public void Dispose()
    {
        job.Dispose();
        Host.EditMode = Settings.IS_EDIT_MODE = false;
    }

    static IUserPlanet Planet => JobTests.Get<IProfiles>().CurrentPlanet;

    [Fact]
    public void TheMissionEditorSavesTwoPlanetsAndLoadsEachBack()
    {
        Assert.True(Settings.IS_EDIT_MODE);
        var console = RootModel.instance.rootContext.EditModeInfoWindow;
        // The console window: level 1 saved with a tree on sector 3, level 2 with no obstacles, then each loaded back.
        console.InitWindowConsole();
        Planet.GetSector(3).ChangeObstacle(1);
        console.SaveEnterAccount();
        console.NextLevel();
        console.RemoveAllObstecals();
        console.SaveEnterAccount();
        Assert.True(File.Exists(Application.dataPath + "/resources/levels/level2.json"));

        console.BackLevel();
        console.LoadEnterAccount();
        Assert.Equal(1, Planet.GetSector(3).GetObstacleId());
        // A frame for the loaded planet to start before the next load replaces it.
        EngineLoop.Run(1);
        console.NextLevel();
        console.LoadEnterAccount();
        Assert.Equal(0, Planet.GetSector(3).GetObstacleId());
    }

    [Fact]
    public void TheUnitsEditorOpensEmptyOnAFreshStartAndSavesTwoUnits()
    {
        var units = RootModel.instance.rootContext.EditModeUnitsWindow;
        units.Init();
        Assert.Equal(new[] { 0, 0 }, new[] { units.Units.Count, units.ClanUnits.Count });
        // The add button with unit 0, then with unit 1 picked.
        units.AddUnit();
        units.CurrentUnit.Id = 1;
        units.AddUnit();

        var saved = LitJson.JsonMapper.ToObject<EditModUnitsSaveData>(File.ReadAllText(units.GetSavePath(false))).Units;
        Assert.Equal(new[] { 0, 1 }, saved.ConvertAll(u => u.Id));
    }
}
