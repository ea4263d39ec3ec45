/*
 * Context for one unit entry in the edit-mode lists, holding bindable Id, Level, Count and Icon.
 * Setting Id or Level looks up the unit's data and recomputes Icon, so GameDataManager must be
 * injected before either is set, as NdataContextFactory.Build does right after construction.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using EZData;
using IoC;

public class EditModUnitContext : Context
{
    private readonly Property<string> _privateIconProperty = new Property<string>();
    private readonly Property<int> _privateCountProperty = new Property<int>();
    private readonly Property<int> _privateIdProperty = new Property<int>();
    private readonly Property<int> _privateLevelProperty = new Property<int>();

    public EditModUnitContext()
    {
        IdProperty.OnChange += OnChangeId;
        LevelProperty.OnChange += OnChangeId;
    }

    [Inject]
    public IGameDataManager GameDataManager
    {
        private get;
        set;
    }

    public UnitData GetUnitData(int unitId, int unitLevel)
    {
        return GameDataManager.GetUnit(unitId, unitLevel);
    }
    /// <summary>
    /// Chooses the sprite name: the helmet icon is used unchanged, other icons get "_normal"
    /// appended (for example "Foo" becomes "Foo_normal"), and missing data gives "cross".
    /// </summary>
    private void OnChangeId()
    {
        var data = GetUnitData(Id, Level);
        if (data != null && data.Icon == "Square_Button_helmet")
        {
            this.Icon =  data.Icon;
        }
        else if (data != null)
        {
            this.Icon = data.Icon + "_normal";
        }
        else
        {
            this.Icon = "cross";
        }
    }
    public Property<string> IconProperty
    {
        get { return this._privateIconProperty; }
    }

    public string Icon
    {
        get
        {
            return this.IconProperty.GetValue();
        }
        set
        {
            this.IconProperty.SetValue(value);
        }
    }

    public Property<int> CountProperty
    {
        get { return this._privateCountProperty; }
    }

    public int Count
    {
        get
        {
            return CountProperty.GetValue();
        }
        set
        {
            CountProperty.SetValue(value);
        }
    }

    public Property<int> IdProperty
    {
        get { return this._privateIdProperty; }
    }

    public int Id
    {
        get
        {
            return IdProperty.GetValue();
        }
        set
        {
            IdProperty.SetValue(value);
        }
    }

    public Property<int> LevelProperty
    {
        get { return this._privateLevelProperty; }
    }

    public int Level
    {
        get
        {
            return LevelProperty.GetValue();
        }
        set
        {
            LevelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Valid only for Id 0 to 13 whose level-1 data is not a boss, with Level from 1 to that unit's
    /// maximum; for example Id 3 at Level 0 fails. Expects data to exist for every Id in that
    /// range.
    /// </summary>
    public bool IsValidLevelAndId()
    {
        if (Id >= 0 && Id < 14)
        {
            UnitData data = GameDataManager.GetUnit(Id, 1);
            if (data.TargetType == TargetTypeEnum.Boss)
            {
                return false;
            }
            if (Level >= 1 && Level <= GameDataManager.GetMaxLevelUnit(Id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Copies the current values into a plain record for JSON saving.
    /// </summary>
    public EditModUnitSaveData GetUnitSaveData()
    {
        return new EditModUnitSaveData()
        {
            Id = Id,
            Count = Count,
            Level = Level
        };
    }
}
