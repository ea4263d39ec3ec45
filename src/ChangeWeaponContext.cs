/*
 * Backs the screen for swapping the weapon on the defense building in the selected sector. Init
 * reads the building's current weapon into a one-item collection and fills a fixed row of five
 * cards with the weapons allowed for that building. It then selects a card and builds two stat
 * bars for it. SelectCard keeps SelectedCard, the collection's selected index and each card's
 * IsSelected flag in step, and AddProgressBar reads SelectedCard, so a card must be selected
 * first. Injected managers supply the sector, the weapon levels and the weapon data.
 */
using EZData;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using src.Windows.BattleDeckSettings;
using src.Interfaces;
using ru.albevex.orbix.world.model.buildings;

public class ChangeWeaponContext : Context
{

    [Inject]
    public IGameDataManager GameDataManager { private get; set; }
    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }
    [Inject]
    public IContainer Container { private get; set; }
    [Inject]
    public ISectorUIManager SectorUIManager { private get; set; }

    readonly EZData.Collection<ChangeWeaponItemContext> _privateCurrentWeapon = new EZData.Collection<ChangeWeaponItemContext>();

    public EZData.Collection<ChangeWeaponItemContext> CurrentWeapon
    {
        get
        {
            return this._privateCurrentWeapon;
        }
    }

    readonly EZData.Property<string> _privateCurrentWeaponNameProperty = new EZData.Property<string>();

    public EZData.Property<string> CurrentWeaponNameProperty
    {
        get
        {
            return this._privateCurrentWeaponNameProperty;
        }
    }

    public string CurrentWeaponName
    {
        get
        {
            return this.CurrentWeaponNameProperty.GetValue();
        }

        set
        {
            this.CurrentWeaponNameProperty.SetValue(value);
        }
    }

    readonly EZData.Property<int> _privateCurrentWeaponIdProperty = new EZData.Property<int>();

    public EZData.Property<int> CurrentWeaponIdProperty
    {
        get
        {
            return this._privateCurrentWeaponIdProperty;
        }
    }

    public int CurrentWeaponId
    {
        get
        {
            return this.CurrentWeaponIdProperty.GetValue();
        }

        set
        {
            this.CurrentWeaponIdProperty.SetValue(value);
        }
    }

    readonly EZData.Collection<ChangeWeaponItemContext> _privateCardItems = new EZData.Collection<ChangeWeaponItemContext>();

    public EZData.Collection<ChangeWeaponItemContext> CardItems
    {
        get
        {
            return this._privateCardItems;
        }
    }

   

    /// <summary>
    /// Holds the card whose stats the progress bars show. It starts null and must be set before
    /// AddProgressBar runs.
    /// </summary>
    readonly public EZData.VariableContext<ChangeWeaponItemContext> SelectedCardEzVariableContext = new VariableContext<ChangeWeaponItemContext>(null);
    public ChangeWeaponItemContext SelectedCard
    {
        get
        {
            return this.SelectedCardEzVariableContext.Value;
        }

        set
        {
            this.SelectedCardEzVariableContext.Value = value;
        }
    }

    readonly EZData.Collection<ProgressBarContext> _privateProgressBarPropertyCol = new EZData.Collection<ProgressBarContext>();

    public EZData.Collection<ProgressBarContext> ProgressBarPropertyCol
    {
        get
        {
            return this._privateProgressBarPropertyCol;
        }
    }

    /// <summary>
    /// With changeSelected false, the id of the currently selected card is read before the cards
    /// are refreshed, so the same weapon type stays selected afterwards. That path needs CardItems
    /// already filled and a selected index from an earlier Init. With changeSelected true, the
    /// first card is chosen.
    /// </summary>
    public void Init(bool changeSelected)
    {
        int oldId;
        oldId = changeSelected ? 0 : this.CardItems.GetItem(this.CardItems.SelectedIndex).weaponData.TypeID;
        this.UpdateCurrentWeapon();
        this.UpdateCardItems();
        if (changeSelected)
        {
            DefaultSelect();
        }
        else
        {
            SelectCard(oldId);
        }
        if (changeSelected)
        {
            SelectedCard = this.CardItems.GetItem(0);
            this.CardItems.SelectItem(0);
            this.CardItems.GetItem(0).IsSelected = true;
        }
        AddProgressBar();
    }

    private void DefaultSelect()
    {
        SelectCard(CardItems.GetItem(0).weaponData.TypeID);
    }

    /// <summary>
    /// Visits every card. A card whose weaponData has the given TypeID becomes selected and all
    /// others are cleared. If several cards match, the last one wins. If none matches, every flag
    /// is cleared but SelectedCard and the selected index keep their previous values.
    /// </summary>
    public void SelectCard(int id)
    {
        for (int itr = 0; itr < CardItems.Count; itr++)
        {
            if (CardItems.GetItem(itr).weaponData != null && CardItems.GetItem(itr).weaponData.TypeID == id)
            {
                SelectedCard = CardItems.GetItem(itr);
                CardItems.SelectItem(itr);
                CardItems.GetItem(itr).IsSelected = true;
            }
            else
            {
                CardItems.GetItem(itr).IsSelected = false;
            }
        }
    }

    /// <summary>
    /// Each bar's fill is the selected weapon's value divided by the same weapon's value at its
    /// last level; for example, damage 30 against 120 gives 0.25. upgradeText stays empty, so the
    /// damage label's placeholder receives an empty string.
    /// </summary>
    private void AddProgressBar()
    {
        ProgressBarPropertyCol.Clear();
        string upgradeText = string.Empty; 
        ProgressBarPropertyCol.Add(new ProgressBarContext
        {
            Icon = "Pop_up_info_icon_explosion",
            Description = string.Format(Localization.Localize("DamagePerSecondWI"), upgradeText) + SelectedCard.weaponData.AttackDamage.ToString(),
            MainValue = NormValue(SelectedCard.lastLvlWeaponData.AttackDamage, SelectedCard.weaponData.AttackDamage),
            IsGreen = true
        });

        ProgressBarPropertyCol.Add(new ProgressBarContext
        {
            Icon = "icon_radius",
            Description = Localization.Localize("AttackRangeWI") + " " + SelectedCard.weaponData.AttackRange.ToString(),
            MainValue = NormValue(SelectedCard.lastLvlWeaponData.AttackRange, SelectedCard.weaponData.AttackRange),
            IsGreen = true
        });
    }

    private void UpdateCurrentWeapon()
    {
        // The cast gives null for a building that is not a defense building, so this method needs
        // the selected sector to hold one.
        IDefenseBuilding defender = this.SectorUIManager.GetSelectedSector().GetBuilding() as IDefenseBuilding;
        int weaponId = defender.GetWeaponId();
        // The level comes from the profile's weapon level map, which must contain this weapon id.
        int lvl = UserProfileManager.GetWeaponLevelMap()[weaponId];
        WeaponData w = GameDataManager.GetWeapon(weaponId, lvl);
        CurrentWeapon.Clear();
        CurrentWeapon.Add(new ChangeWeaponItemContext());
        Container.Inject(CurrentWeapon.GetItem(0));
        CurrentWeapon.GetItem(0).Init(w, true);
        CurrentWeaponId = w.TypeID;
        CurrentWeaponName = CurrentWeapon.GetItem(0).Name;
    }

    private void UpdateCardItems()
    {
        int buildingId = this.SectorUIManager.GetSelectedSector().GetBuilding().GetId();
        var list = GameDataManager.GetAllWeaponForBuilding(buildingId, UserProfileManager.GetWeaponLevelMap());
        list.Sort((a, b) => a.TypeID.CompareTo(b.TypeID));
        // Pads the collection to five items. On later calls the count is already five, so the
        // existing items are reinitialized rather than replaced.
        for (int itr = CardItems.Count; itr < 5; itr++)
        {
            ChangeWeaponItemContext empty = new ChangeWeaponItemContext();
            Container.Inject(empty);
            CardItems.Add(empty);
        }
        for(int itr = 0;itr < list.Count; itr++)
        {
            WeaponData data = list[itr];
            var item = CardItems.GetItem(itr);
            item.IsEmpty = false;
            item.Init(data);
        }
        // Slots past the last weapon are flagged empty but keep whatever weapon data they held
        // before.
        for (int itr = list.Count; itr < 5 ; itr++ )
        {
            var item = CardItems.GetItem(itr);
            item.IsEmpty = true;
        }
    }
    float NormValue(int maxVal, int currentVal)
    {
        return NormValue((float)maxVal, (float)currentVal);
    }

    /// <summary>
    /// A current value of zero returns 0 before any division happens.
    /// </summary>
    float NormValue(float maxVal, float currentVal)
    {
        if (currentVal == 0)
            return 0;
        return currentVal / maxVal;
    }

}
