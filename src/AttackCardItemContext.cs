public partial class AttackCardItemContext : EZData.Context
{
    /// <summary>
    /// Invoked by SwapCard only on the animated path, after newItem and ShowSwapCardAnim have been
    /// set.
    /// </summary>
    public System.Action OnSwap;
    /// <summary>
    /// Incoming card stored by SwapCard when both cards have a nonzero CardCount. SwapCard does not
    /// copy it into this item.
    /// </summary>
    public AttackCardItemContext newItem;
    /// <summary>
    /// isUnit and isSpell are plain fields, not EZData properties, so changing them raises no
    /// change event. Init copies both.
    /// </summary>
    public bool isUnit;
    public bool isSpell;
    /// <summary>
    /// Source records for the card. Init copies all four from the other card, whichever of them are
    /// set.
    /// </summary>
    public ru.albevex.orbix.external.models.DefenseBuildingData buildingData;
    public ru.albevex.orbix.external.models.UnitData unitData;
    public ru.albevex.orbix.external.models.SpellData spellData;
    public ru.albevex.orbix.external.models.WeaponData weaponData;
    /// <summary>
    /// layer, pos and islandsType are plain fields copied by Init like the rest.
    /// </summary>
    public int layer;
    public UnityEngine.Vector2 pos;
    public int islandsType;
    /// <summary>
    /// Each property from here on pairs a private EZData Property with an accessor that reads and
    /// writes through it, so code and bindings see the same value.
    /// </summary>
    private readonly EZData.Property<string> _privateSpriteNameProperty = new EZData.Property<string>();
    public EZData.Property<string> SpriteNameProperty { get { return this._privateSpriteNameProperty; } }
    public string SpriteName { get { return this.SpriteNameProperty.GetValue(); } set { this.SpriteNameProperty.SetValue(value); } }

    /// <summary>
    /// Copied by Init together with the weapon background sprite name below.
    /// </summary>
    private readonly EZData.Property<string> _privateWeaponSpriteNameProperty = new EZData.Property<string>();
    public EZData.Property<string> WeaponSpriteNameProperty { get { return this._privateWeaponSpriteNameProperty; } }
    public string WeaponSpriteName { get { return this.WeaponSpriteNameProperty.GetValue(); } set { this.WeaponSpriteNameProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateWeapoBgSpriteNameProperty = new EZData.Property<string>();
    public EZData.Property<string> WeapoBgSpriteNameProperty { get { return this._privateWeapoBgSpriteNameProperty; } }
    public string WeapoBgSpriteName { get { return this.WeapoBgSpriteNameProperty.GetValue(); } set { this.WeapoBgSpriteNameProperty.SetValue(value); } }

    /// <summary>
    /// Count and CardCount are separate values that Init copies. Only CardCount decides in SwapCard
    /// whether the swap is immediate.
    /// </summary>
    private readonly EZData.Property<int> _privateCountProperty = new EZData.Property<int>();
    public EZData.Property<int> CountProperty { get { return this._privateCountProperty; } }
    public int Count { get { return this.CountProperty.GetValue(); } set { this.CountProperty.SetValue(value); } }

    private readonly EZData.Property<int> _privateCardCountProperty = new EZData.Property<int>();
    public EZData.Property<int> CardCountProperty { get { return this._privateCardCountProperty; } }
    public int CardCount { get { return this.CardCountProperty.GetValue(); } set { this.CardCountProperty.SetValue(value); } }

    /// <summary>
    /// Compared with the AttackPVP context's ManaCount in InitCardColor to choose the card colour.
    /// </summary>
    private readonly EZData.Property<int> _privateManaCostProperty = new EZData.Property<int>();
    public EZData.Property<int> ManaCostProperty { get { return this._privateManaCostProperty; } }
    public int ManaCost { get { return this.ManaCostProperty.GetValue(); } set { this.ManaCostProperty.SetValue(value); } }

    /// <summary>
    /// Copied by Init along with the other properties.
    /// </summary>
    private readonly EZData.Property<bool> _privateUse32BitProperty = new EZData.Property<bool>();
    public EZData.Property<bool> Use32BitProperty { get { return this._privateUse32BitProperty; } }
    public bool Use32Bit { get { return this.Use32BitProperty.GetValue(); } set { this.Use32BitProperty.SetValue(value); } }

    /// <summary>
    /// Unlike isUnit and isSpell, isBuilding and isIsland are bindable properties, so views can
    /// react when they change.
    /// </summary>
    private readonly EZData.Property<bool> _privateisBuildingProperty = new EZData.Property<bool>();
    public EZData.Property<bool> isBuildingProperty { get { return this._privateisBuildingProperty; } }
    public bool isBuilding { get { return this.isBuildingProperty.GetValue(); } set { this.isBuildingProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateisIslandProperty = new EZData.Property<bool>();
    public EZData.Property<bool> isIslandProperty { get { return this._privateisIslandProperty; } }
    public bool isIsland { get { return this.isIslandProperty.GetValue(); } set { this.isIslandProperty.SetValue(value); } }

    /// <summary>
    /// Starts null. Init copies the other card's parent context reference.
    /// </summary>
    public readonly EZData.VariableContext<Assets.GUI.src.ndata.AttackPVPContext> ParentContextEzVariableContext = new EZData.VariableContext<Assets.GUI.src.ndata.AttackPVPContext>((Assets.GUI.src.ndata.AttackPVPContext)null);
    public Assets.GUI.src.ndata.AttackPVPContext ParentContext { get { return this.ParentContextEzVariableContext.Value; } set { this.ParentContextEzVariableContext.Value = value; } }

    /// <summary>
    /// Copied by Init.
    /// </summary>
    private readonly EZData.Property<int> _privateNumProperty = new EZData.Property<int>();
    public EZData.Property<int> NumProperty { get { return this._privateNumProperty; } }
    public int Num { get { return this.NumProperty.GetValue(); } set { this.NumProperty.SetValue(value); } }

    /// <summary>
    /// Changes fire OnChange, which the constructor hooks to recompute IsLock.
    /// </summary>
    private readonly EZData.Property<float> _privateLockTimeProperty = new EZData.Property<float>();
    public EZData.Property<float> LockTimeProperty { get { return this._privateLockTimeProperty; } }
    public float LockTime { get { return this.LockTimeProperty.GetValue(); } set { this.LockTimeProperty.SetValue(value); } }

    /// <summary>
    /// Normally derived from LockTime, but Init also copies it directly before assigning LockTime.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsLockProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsLockProperty { get { return this._privateIsLockProperty; } }
    public bool IsLock { get { return this.IsLockProperty.GetValue(); } set { this.IsLockProperty.SetValue(value); } }

    /// <summary>
    /// Level, LevelStr, LevelStrColor and BgLevel are all copied by Init.
    /// </summary>
    private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();
    public EZData.Property<int> LevelProperty { get { return this._privateLevelProperty; } }
    public int Level { get { return this.LevelProperty.GetValue(); } set { this.LevelProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateLevelStrProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelStrProperty { get { return this._privateLevelStrProperty; } }
    public string LevelStr { get { return this.LevelStrProperty.GetValue(); } set { this.LevelStrProperty.SetValue(value); } }

    private readonly EZData.Property<UnityEngine.Color> _privateLevelStrColorProperty = new EZData.Property<UnityEngine.Color>();
    public EZData.Property<UnityEngine.Color> LevelStrColorProperty { get { return this._privateLevelStrColorProperty; } }
    public UnityEngine.Color LevelStrColor { get { return this.LevelStrColorProperty.GetValue(); } set { this.LevelStrColorProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateBgLevelProperty = new EZData.Property<string>();
    public EZData.Property<string> BgLevelProperty { get { return this._privateBgLevelProperty; } }
    public string BgLevel { get { return this.BgLevelProperty.GetValue(); } set { this.BgLevelProperty.SetValue(value); } }

    /// <summary>
    /// Copied by Init.
    /// </summary>
    private readonly EZData.Property<int> _privateRareCardProperty = new EZData.Property<int>();
    public EZData.Property<int> RareCardProperty { get { return this._privateRareCardProperty; } }
    public int RareCard { get { return this.RareCardProperty.GetValue(); } set { this.RareCardProperty.SetValue(value); } }

    /// <summary>
    /// Set to true by SwapCard on the animated path. Init neither copies nor resets it.
    /// </summary>
    private readonly EZData.Property<bool> _privateShowSwapCardAnimProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ShowSwapCardAnimProperty { get { return this._privateShowSwapCardAnimProperty; } }
    public bool ShowSwapCardAnim { get { return this.ShowSwapCardAnimProperty.GetValue(); } set { this.ShowSwapCardAnimProperty.SetValue(value); } }

    /// <summary>
    /// Not copied by Init. Init recomputes it at the end from ManaCost: white when affordable,
    /// black otherwise.
    /// </summary>
    private readonly EZData.Property<UnityEngine.Color> _privateCardColorProperty = new EZData.Property<UnityEngine.Color>();
    public EZData.Property<UnityEngine.Color> CardColorProperty { get { return this._privateCardColorProperty; } }
    public UnityEngine.Color CardColor { get { return this.CardColorProperty.GetValue(); } set { this.CardColorProperty.SetValue(value); } }
}
