/*
 * Edits card counts and levels for units, spells, weapons and islands. Type selects the mode: 0
 * for count and 1 for level, switched by SelectCountType and SelectLvlType. The same Count fields
 * hold either value. Each Save method clamps its value and writes the clamped value back, so the
 * view shows what was stored. Counts then go to the battle deck manager and levels to the user
 * profile manager.
 */
using EZData;
using IoC;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;

public class EditModCardsWindowContext : Context {

    #region Privates

    /// <summary>
    /// The fields are readonly, so each Property instance stays the one that views bind to.
    /// </summary>
    readonly Property<int> _privateUnitIdProperty = new Property<int>();
    readonly Property<int> _privateUnitCountProperty = new Property<int>();
    readonly Property<int> _privateSpellIdProperty = new Property<int>();
    readonly Property<int> _privateSpellCountProperty = new Property<int>();
    readonly Property<int> _privateWeaponIdProperty = new Property<int>();
    readonly Property<int> _privateWeaponCountProperty = new Property<int>();
    readonly Property<int> _privateIslandCountProperty = new Property<int>();
    readonly Property<int> _privateIslandLvlProperty = new Property<int>();
    readonly Property<int> _privateTypeProperty = new Property<int>();

    #endregion

    [Inject]
    public IBattleDeckManager BattleDeckManager { private get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [Inject]
    public IGameDataManager GameDataManager { protected get; set; }

    public Property<int> UnitIdProperty {
        get { return _privateUnitIdProperty; }
    }

    public int UnitId {
        get { return UnitIdProperty.GetValue(); }
        set { UnitIdProperty.SetValue(value); }
    }

    public Property<int> UnitCountProperty {
        get { return _privateUnitCountProperty; }
    }

    public int UnitCount {
        get { return UnitCountProperty.GetValue(); }
        set { UnitCountProperty.SetValue(value); }
    }

    public Property<int> SpellIdProperty {
        get { return _privateSpellIdProperty; }
    }

    public int SpellId {
        get { return SpellIdProperty.GetValue(); }
        set { SpellIdProperty.SetValue(value); }
    }

    public Property<int> SpellCountProperty {
        get { return _privateSpellCountProperty; }
    }

    public int SpellCount {
        get { return SpellCountProperty.GetValue(); }
        set { SpellCountProperty.SetValue(value); }
    }

    public Property<int> WeaponIdProperty {
        get { return _privateWeaponIdProperty; }
    }

    public int WeaponId {
        get { return WeaponIdProperty.GetValue(); }
        set { WeaponIdProperty.SetValue(value); }
    }

    public Property<int> WeaponCountProperty {
        get { return _privateWeaponCountProperty; }
    }

    public int WeaponCount {
        get { return WeaponCountProperty.GetValue(); }
        set { WeaponCountProperty.SetValue(value); }
    }

    public Property<int> IslandCountProperty {
        get { return _privateIslandCountProperty; }
    }

    public int IslandCount {
        get { return IslandCountProperty.GetValue(); }
        set { IslandCountProperty.SetValue(value); }
    }

    public Property<int> IslandLvlProperty {
        get { return _privateIslandLvlProperty; }
    }

    public int IslandLvl {
        get { return IslandLvlProperty.GetValue(); }
        set { IslandLvlProperty.SetValue(value); }
    }

    public Property<int> TypeProperty
    {
        get { return _privateTypeProperty; }
    }

    /// <summary>
    /// Type values other than 0 and 1 make SaveUnit, SaveSpell and SaveWeapon do nothing.
    /// SaveIsland does not read Type.
    /// </summary>
    public int Type
    {
        get { return TypeProperty.GetValue(); }
        set { TypeProperty.SetValue(value); }
    }

    /// <summary>
    /// Init always puts the window back in count mode.
    /// </summary>
    public void Init() {
        Type = 0;
    }

    public void SelectLvlType() {
        Type = 1;
    }

    public void SelectCountType() {
        Type = 0;
    }

    /// <summary>
    /// In count mode, negative values become 0. In level mode, the value is raised to at least 1
    /// and then capped at the unit's maximum level. Example: with a maximum of 10, a level of 15 is
    /// stored as 10 and a level of 0 as 1.
    /// </summary>
    public void SaveUnit() {
        switch (Type) {
            case 0:
                UnitCount = UnitCount < 0 ? 0 : UnitCount;
                BattleDeckManager.SetUnitCard(this.UnitId, UnitCount);
                break;

            case 1:
                UnitCount = UnitCount < 1 ? 1 : UnitCount;
                // The maximum is applied after the minimum, so a maximum below 1 would win over
                // the floor of 1.
                int unitMax = GameDataManager.GetMaxLevelUnit(UnitId);
                UnitCount = UnitCount > unitMax ? unitMax : UnitCount;
                UserProfileManager.SetUnitLevel(UnitId, UnitCount);
                break;
        }
    }

    /// <summary>
    /// Same rules as SaveUnit, using the spell's maximum level from GameDataManager.
    /// </summary>
    public void SaveSpell() {
        switch (Type) {
            case 0:
                SpellCount = SpellCount < 0 ? 0 : SpellCount;
                BattleDeckManager.SetSpellCard(this.SpellId, SpellCount);
                break;

            case 1:
                SpellCount = SpellCount < 1 ? 1 : SpellCount;
                int spellMax = GameDataManager.GetMaxLevelSpell(SpellId);
                SpellCount = SpellCount > spellMax ? spellMax : SpellCount;
                UserProfileManager.SetSpellLevel( SpellId, SpellCount);
                break;
        }
    }

    /// <summary>
    /// Same rules as SaveUnit, using the weapon's maximum level.
    /// </summary>
    public void SaveWeapon() {
        switch (Type) {
            case 0:
                WeaponCount = WeaponCount < 0 ? 0 : WeaponCount;
                BattleDeckManager.SetWeaponCard(WeaponId, WeaponCount);
                break;

            case 1:
                WeaponCount = WeaponCount < 1 ? 1 : WeaponCount;
                int weaponMax = GameDataManager.GetMaxLevelWeapon(WeaponId);
                WeaponCount = WeaponCount > weaponMax ? weaponMax : WeaponCount;
                UserProfileManager.SetWeaponLevel(WeaponId, WeaponCount);
                break;
        }
    }

    /// <summary>
    /// Saves both the island count and the island level in one call, whatever Type is. The count is
    /// floored at 0, and the level is kept between 1 and the island maximum. Example: a count of -2
    /// and a level of 0 are stored as 0 and 1.
    /// </summary>
    public void SaveIsland() {
        IslandCount = IslandCount < 0 ? 0 : IslandCount;
        BattleDeckManager.SetIslandCard(IslandCount);
        IslandLvl = IslandLvl < 1 ? 1 : IslandLvl;
        int islandMax = GameDataManager.GetMaxLevelIsland();
        IslandLvl = IslandLvl > islandMax ? islandMax : IslandLvl;
        UserProfileManager.SetIslandLevel(IslandLvl);
    }
}
