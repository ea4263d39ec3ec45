/*
 * Context for the edit-mode unit window, keeping an attack list and a clan list of unit entries
 * plus CurrentUnit, the entry being edited. Adding merges CurrentUnit into the list picked by
 * IsClanMode and rewrites that list's JSON file under Application.dataPath. Load rebuilds both
 * lists by replaying each saved entry through CurrentUnit and the same add path.
 * SetUnitsInClanCastle copies the clan list into the current planet's clan castle. Init must run
 * after injection, since it builds contexts through NdataContextFactory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EZData;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;

public class EditModUnitsWindowContext : Context
{
    private readonly Collection<EditModUnitContext> _privateUnits = new Collection<EditModUnitContext>(false); 
    private readonly Collection<EditModUnitContext> _privateClanUnits = new Collection<EditModUnitContext>(false); 
    private readonly Property<bool> _privateIsClanModeProperty = new Property<bool>();
    public readonly VariableContext<EditModUnitContext> CurrentUnitEzVariableContext = new VariableContext<EditModUnitContext>(null);
    private bool isLoad = false;

    [Inject]
    public IGameDataManager GameDataManager
    {
        private get;
        set;
    }
    [Inject]
    public IProfiles Profiles
    {
        private get;
        set;
    }
    [Inject]
    public INdataContextFactory NdataContextFactory
    {
        protected get;
        set;
    }
    
    
    
    public Collection<EditModUnitContext> Units
    {
        get { return this._privateUnits; }
    }

    public Collection<EditModUnitContext> ClanUnits
    {
        get { return this._privateClanUnits; }
    }

    public Property<bool> IsClanModeProperty
    {
        get { return this._privateIsClanModeProperty; }
    }

    public bool IsClanMode
    {
        get
        {
            return this.IsClanModeProperty.GetValue();
        }
        set
        {
            this.IsClanModeProperty.SetValue(value);
        }
    }

    public EditModUnitContext CurrentUnit
    {
        get
        {
            return this.CurrentUnitEzVariableContext.Value;
        }
        set
        {
            this.CurrentUnitEzVariableContext.Value = value;
        }
    }
    
    /// <summary>
    /// Resets CurrentUnit to count 1, id 0, level 1 and loads once; because Load reuses
    /// CurrentUnit, after a load with entries it holds the last saved entry's values instead.
    /// </summary>
    public void Init()
    {
        CurrentUnit = this.NdataContextFactory.Build(() => new EditModUnitContext());
        CurrentUnit.Count = 1;
        CurrentUnit.Id = 0;
        CurrentUnit.Level = 1;
        if (!isLoad)
        {
           Load();
        }
    }

    public void ChangeState()
    {
        IsClanMode = !IsClanMode;
    }

    /// <summary>
    /// Uses the list for the current mode and saves only that list; a rejected unit shows the
    /// localized error message.
    /// </summary>
    public void AddUnit()
    {
        Collection<EditModUnitContext> units = IsClanMode ? ClanUnits : Units;
        var result = AddingUnit(units);
        if (result)
        {
            if (IsClanMode)
            {
                SaveClanUnits();
            }
            else
            {
                SaveUnits();
            }
          
        }
        else
        {
            MainMenuController.Instance.ShowMessageRed(Localization.Get("Error", true));
        }
    }

    /// <summary>
    /// Used by Load: adds to the clan list whatever the mode and shows no message on failure.
    /// </summary>
    public void AddClanUnit()
    {
        var result = AddingUnit(ClanUnits);
        if (result)
        {
            SaveClanUnits();
        }
    }

    /// <summary>
    /// Attack-list counterpart of AddClanUnit.
    /// </summary>
    public void AddAttackUnit()
    {
        var result = AddingUnit(Units);
        if (result)
        {
            SaveUnits();
        }
    }

    /// <summary>
    /// An entry with the same Id takes CurrentUnit's Level and adds its Count, so a negative Count
    /// subtracts. The entry is removed only when the result is exactly 0: 5 and -5 removes it, but
    /// 5 and -7 leaves -2. An unknown Id adds CurrentUnit itself when Count is positive.
    /// CurrentUnit is then replaced by a copy so later edits don't alter the stored entry. Returns
    /// true whenever the unit is valid, even if nothing was added.
    /// </summary>
    public bool AddingUnit(Collection<EditModUnitContext> units)
    {
        if (CurrentUnit.IsValidLevelAndId())
        {
            bool find = false;
            EditModUnitContext unitContext = null;
            for (int i = 0; i < units.Count; i++)
            {
                unitContext = units.GetItem(i);
                if (unitContext.Id == CurrentUnit.Id)
                {
                    unitContext.Level = CurrentUnit.Level;
                    unitContext.Count = unitContext.Count + CurrentUnit.Count;
                    find = true;
                    break;
                }
            }
            if (!find)
            {
                if (CurrentUnit.Count > 0)
                {
                    units.Add(CurrentUnit);
                }
            }
            if (find && CurrentUnit.Count < 0 && unitContext != null)
            {
                if (unitContext.Count == 0)
                {
                    units.Remove(unitContext);
                }
            }
            var unit = this.NdataContextFactory.Build(() => new EditModUnitContext());
            unit.Count = CurrentUnit.Count;
            unit.Id = CurrentUnit.Id;
            unit.Level = CurrentUnit.Level;
            CurrentUnit = unit;
            return true;
        }
        return false;
    }

    public UnitData GetUnitData(int unitId, int unitLevel)
    {
        return GameDataManager.GetUnit(unitId, unitLevel);
    }

    /// <summary>
    /// Clears and saves only the list for the current mode.
    /// </summary>
    public void ClearUnits()
    {
        if (IsClanMode)
        {
            ClanUnits.Clear();
            SaveClanUnits();
        }
        else
        {
            Units.Clear();
            SaveUnits();
        }
    }

    /// <summary>
    /// The attack and clan lists are kept in two fixed text files under the application data
    /// folder.
    /// </summary>
    public string GetSavePath(bool isClanUnits)
    {
        return isClanUnits ? Application.dataPath + "/resources/EditModData/ClanUnits.txt" : Application.dataPath + "/resources/EditModData/Units.txt";
    }
    /// <summary>
    /// Overwrites the whole file with the current list as JSON.
    /// </summary>
    public void SaveUnits()
    {
        var data = GetUnitsSaveData();
        var json = LitJson.JsonMapper.ToJson(data);
        File.WriteAllText(GetSavePath(false),json);
    }

    public void SaveClanUnits()
    {
        var data = GetClanUnitsSaveData();
        var json = LitJson.JsonMapper.ToJson(data);
        File.WriteAllText(GetSavePath(true), json);
    }
    /// <summary>
    /// Both files must exist, since File.ReadAllText throws otherwise. Each list is cleared and
    /// refilled entry by entry, so duplicate Ids merge and invalid entries are dropped. Each
    /// successful add rewrites the file, leaving it holding only the accepted entries.
    /// </summary>
    public void Load()
    {
        if (CurrentUnit == null)
            CurrentUnit = this.NdataContextFactory.Build(() => new EditModUnitContext());
        var json = File.ReadAllText(GetSavePath(false));
        var data = LitJson.JsonMapper.ToObject<EditModUnitsSaveData>(json);
        Units.Clear();
        for (int i = 0; i < data.Units.Count; i++)
        {
            CurrentUnit.Id = data.Units[i].Id;
            CurrentUnit.Level = data.Units[i].Level;
            CurrentUnit.Count = data.Units[i].Count;
            AddAttackUnit();
        }
        json = File.ReadAllText(GetSavePath(true));
        data = LitJson.JsonMapper.ToObject<EditModUnitsSaveData>(json);
        ClanUnits.Clear();
        for (int i = 0; i < data.Units.Count; i++)
        {
            CurrentUnit.Id = data.Units[i].Id;
            CurrentUnit.Level = data.Units[i].Level;
            CurrentUnit.Count = data.Units[i].Count;
            AddClanUnit();
        }
        this.isLoad = true;
    }

    /// <summary>
    /// Shows the localized error when the castle is missing or below level 1.
    /// </summary>
    public void SetUnitsInClanCastleClick()
    {
        var result = SetUnitsInClanCastle();
        if (!result)
        {
            MainMenuController.Instance.ShowMessageRed(Localization.Get("Error", true));
        }
    }

    /// <summary>
    /// Requires a clan castle of level 1 or higher; each clan entry's Id is appended Count times,
    /// so Id 2 with Count 3 adds 2, 2, 2 after any units already there.
    /// </summary>
    public bool SetUnitsInClanCastle()
    {
        ClanCastleBuillding clanCastle = (ClanCastleBuillding) Profiles.CurrentPlanet.GetBuilding(BuildingType.ClanCastle);
        if (clanCastle != null && clanCastle && clanCastle.GetLevel() >= 1)
        {
            for (int i = 0; i < ClanUnits.Count; i++)
            {
                var unitContext = ClanUnits.GetItem(i);
                for (int j = 0; j < unitContext.Count; j++)
                {
                    clanCastle.Units.Add(unitContext.Id);
                }
            }
            return true;
        }
        return false;
    }

    public EditModUnitsSaveData GetUnitsSaveData()
    {
        EditModUnitsSaveData data = new EditModUnitsSaveData();
        data.Units = new List<EditModUnitSaveData>();
        for (int i = 0; i < this.Units.Count; i++)
        {
            EditModUnitContext editMode = this.Units.GetItem(i);
            data.Units.Add(editMode.GetUnitSaveData());
        }
        return data;
    }

    public EditModUnitsSaveData GetClanUnitsSaveData()
    {
        EditModUnitsSaveData data = new EditModUnitsSaveData();
        data.Units = new List<EditModUnitSaveData>();
        for (int i = 0; i < ClanUnits.Count; i++)
        {
            EditModUnitContext editMode = ClanUnits.GetItem(i);
            data.Units.Add(editMode.GetUnitSaveData());
        }
        return data;
    }

    /// <summary>
    /// For each unit the manager returns for thLvl, Count is how many fit the troop capacity:
    /// floor(capacity / BarracksSpace), so 200 and 3 give 66.
    /// </summary>
    public List<EditModUnitSaveData> CalculateMaxUnitsFromTHLvl(int thLvl)
    {
        List<EditModUnitSaveData> saveData = new List<EditModUnitSaveData>();
        List<UnitData> datas = GameDataManager.CalculateMaxUnitsFromTHLvl(thLvl);
        int maxTroopCapacity = GameDataManager.GetMaxTroopCapacityFromTHLvl(thLvl);
        foreach (var unitData in datas)
        {
            saveData.Add(new EditModUnitSaveData()
            {
                Count = Mathf.FloorToInt((float)maxTroopCapacity / (float)unitData.BarracksSpace),
                Id =  unitData.TypeID,
                Level =  unitData.Level
            });
        }
        return saveData;
    }

}
