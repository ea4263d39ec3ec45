/*
 * Backs one resource entry of a player's GUI with bindable EZData properties and keeps them in
 * step with a profile manager. The three-argument constructor hooks changes of MaxValue and
 * CurrentValue, so the short display string and the fill ratio are recomputed whenever either one
 * moves. Initialize subscribes to the manager's resource, capacity and home production events and
 * loads the starting values, and Clear later removes the same handlers. OpenDetailInfo and
 * OnResourceDetailClick toggle the info panel across the resources of the owning Player, and
 * Applay writes the edited amount back to the profile as a difference.
 */
using UnityEngine;
using EZData;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using IoC;
using ru.albevex.orbix.world;

public class ResourceContext : Context
{
	/// <summary>
	/// Injected by the IoC container; OpenDetailInfo reads storage volume and production rate from
	/// it rather than from ProfileManager.
	/// </summary>
	[Inject]
	public UserProfileManager UserProfileManager { protected get; set; }
	/// <summary>
	/// Every event handler compares incoming types against this value, and it is the key for the
	/// value and capacity lookups.
	/// </summary>
	public ResourceType ResourceType { get; set; }

    #region properties

    /// <summary>
    /// Only the three-argument constructor sets it; Initialize, Clear and Applay need it to be
    /// present.
    /// </summary>
    public IProfileManager ProfileManager { private get; set; }

    /// <summary>
    /// Resolved through the static instance on every access; used for sounds and GUI blocking.
    /// </summary>
    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

	/// <summary>
	/// Holds the integer cast of the resource's category, set once by the constructor.
	/// </summary>
	readonly Property<int> _privateCategoryProperty = new Property<int>();
	public Property<int> CategoryProperty { get { return _privateCategoryProperty; } }

	public int Category
	{
		get { return CategoryProperty.GetValue(); }
		set { CategoryProperty.SetValue(value); }
	}

	readonly Property<string> _privateNameProperty = new Property<string>();
	public Property<string> NameProperty { get { return _privateNameProperty; } }

	public string Name
	{
		get { return NameProperty.GetValue(); }
        // Setting a name also derives the icon sprite, e.g. "Gold" gives "Icon_Single_Gold", so
        // SpriteName is normally not set by hand.
        set {
            NameProperty.SetValue(value);
            this.SpriteName = "Icon_Single_" + value;
        }
	}

	readonly Property<string> _privateSpriteNameProperty = new Property<string>();
	public Property<string> SpriteNameProperty { get { return _privateSpriteNameProperty; } }

	public string SpriteName
	{
		get { return SpriteNameProperty.GetValue(); }
		set { SpriteNameProperty.SetValue(value); }
	}

    readonly Property<string> _privateProgressBarSpriteNameProperty = new Property<string>();
	public Property<string> ProgressBarSpriteNameProperty { get { return _privateProgressBarSpriteNameProperty; } }

	public string ProgressBarSpriteName
	{
		get { return ProgressBarSpriteNameProperty.GetValue(); }
		set { ProgressBarSpriteNameProperty.SetValue(value); }
	}

	/// <summary>
	/// Writing this or MaxValue runs OnChangeMaxOrCurrentValue, but only on instances built with
	/// the three-argument constructor.
	/// </summary>
	readonly Property<int> _privateCurrentValueProperty = new Property<int>();
	public Property<int> CurrentValueProperty { get { return _privateCurrentValueProperty; } }

	public int CurrentValue
	{
		get { return CurrentValueProperty.GetValue(); }
		set { CurrentValueProperty.SetValue(value); }
	}

	/// <summary>
	/// Derived text; OnChangeMaxOrCurrentValue overwrites it, so a direct write lasts only until
	/// the next value change.
	/// </summary>
	readonly Property<string> _privateCurrentValueStringProperty = new Property<string>();
	public Property<string> CurrentValueStringProperty { get { return _privateCurrentValueStringProperty; } }

	public string CurrentValueString
	{
		get { return CurrentValueStringProperty.GetValue(); }
		set { CurrentValueStringProperty.SetValue(value); }
	}

	readonly Property<int> _privateMaxValueProperty = new Property<int>();
	public Property<int> MaxValueProperty { get { return _privateMaxValueProperty; } }

	public int MaxValue
	{
		get { return MaxValueProperty.GetValue(); }
		set { MaxValueProperty.SetValue(value); }
	}

	/// <summary>
	/// Fill ratio CurrentValue / MaxValue, written only by OnChangeMaxOrCurrentValue.
	/// </summary>
	readonly Property<float> _privateSliderValueProperty = new Property<float>();
	public Property<float> SliderValueProperty { get { return _privateSliderValueProperty; } }

	public float SliderValue
	{
		get { return SliderValueProperty.GetValue(); }
		set { SliderValueProperty.SetValue(value); }
	}

	readonly Property<int> _privateProductionPerHourProperty = new Property<int>();
	public Property<int> ProductionPerHourProperty { get { return _privateProductionPerHourProperty; } }

	public int ProductionPerHour
	{
		get { return ProductionPerHourProperty.GetValue(); }
		set { ProductionPerHourProperty.SetValue(value); }
	}

	/// <summary>
	/// Set together with ProductionPerHour by OnHomeProductionVariation.
	/// </summary>
	readonly Property<int> _privateHomeProductionProperty = new Property<int>();
	public Property<int> HomeProductionProperty { get { return _privateHomeProductionProperty; } }

	public int HomeProduction
	{
		get { return HomeProductionProperty.GetValue(); }
		set { HomeProductionProperty.SetValue(value); }
	}

	/// <summary>
	/// Owning player context; its Resources collection is scanned to show or hide the info panels
	/// of sibling entries.
	/// </summary>
	public readonly VariableContext<PlayerContext> PlayerEzVariableContext = new VariableContext<PlayerContext>(default(PlayerContext));

	public PlayerContext Player
	{
		get { return PlayerEzVariableContext.Value; }
		set { PlayerEzVariableContext.Value = value; }
	}

	/// <summary>
	/// Cleared on sibling entries by OpenDetailInfo and on every entry by OnResourceDetailClick.
	/// </summary>
	readonly Property<bool> _privateIsInfoVisibleProperty = new Property<bool>();
	public Property<bool> IsInfoVisibleProperty { get { return _privateIsInfoVisibleProperty; } }

	public bool IsInfoVisible
	{
		get { return IsInfoVisibleProperty.GetValue(); }
		set { IsInfoVisibleProperty.SetValue(value); }
	}

	readonly Property<bool> _privateIsLeftProperty = new Property<bool>();
	public Property<bool> IsLeftProperty { get { return _privateIsLeftProperty; } }

	public bool IsLeft
	{
		get { return IsLeftProperty.GetValue(); }
		set { IsLeftProperty.SetValue(value); }
	}

    #endregion

    /// <summary>
    /// Leaves ProfileManager, Player and ResourceType unset and wires no change handlers, so the
    /// derived string and slider are never recomputed for such an instance.
    /// </summary>
    public ResourceContext() {}

	public ResourceContext(PlayerContext player, ResourceType resource, IProfileManager profileManager)
    {
        ProfileManager = profileManager;
		this.Player = player;
        ResourceType = resource;
		Category = (int)resource.Category;

        // Both events share one recompute, so the string and ratio follow whichever of the two
        // values changed last.
        MaxValueProperty.OnChange   += OnChangeMaxOrCurrentValue;
        CurrentValueProperty.OnChange += OnChangeMaxOrCurrentValue;

        // Called once by hand so the derived values match the state right after construction,
        // before any change event fires.
        OnChangeMaxOrCurrentValue();
	}

    ~ResourceContext() {}

	/// <summary>
	/// Plays the open sound, blocks the GUI and shows this panel, then hides the panels of the
	/// other entries of the same player.
	/// </summary>
	public void OpenDetailInfo()
	{
		mmController.SoundManager.PlayOnce(SoundTrigger.Material_Info_Open,true);
		mmController.SetBlockGui(true, true);
		IsInfoVisible = true;
		foreach(ResourceContext documentResource in Player.Resources.Items)
		{
			// Entries are told apart by Name, so another entry with the same name keeps its panel
			// state.
			if (documentResource.Name != this.Name)
			{
				documentResource.IsInfoVisible = false;
			}
		}
        
        // Capacity and rate are refreshed from the injected manager each time the panel opens; the
        // new MaxValue also recomputes the ratio.
        MaxValue = UserProfileManager.GetResourceStorageVolume(ResourceType);
        ProductionPerHour = UserProfileManager.GetResourceProductRate(ResourceType);
	}

    public void OnChangeMaxOrCurrentValue()
    {
        CurrentValueString = ResourceType.MakeShortValue(CurrentValue);

        // A zero on either side gives 0 and avoids dividing by zero. For example, 250 of 1000
        // gives 0.25, and 1500 of 1000 gives 1.5 because nothing clamps the ratio.
        if( CurrentValue !=0 && MaxValue!=0)
		{
			SliderValue = (float)CurrentValue/(float)MaxValue;
		}
		else
		{
			SliderValue = 0;
		}
    }

	/// <summary>
	/// Subscribes before loading the values, so later changes reach the handlers. Each call adds
	/// the handlers again, so every call needs exactly one matching Clear.
	/// </summary>
	public void Initialize()
	{
		ProfileManager.OnResourceVariation += OnResourceVariation;
        ProfileManager.OnMaxResourceVariation += OnMaxResourceVariation;
        ProfileManager.OnHomeProductionVariation += OnHomeProductionVariation;

		CurrentValue = ProfileManager.GetResourceValue(ResourceType);
        // Capacity comes from the manager's StorageCapacities map, keyed by this resource type.
        MaxValue     = ProfileManager.StorageCapacities[ResourceType];
	}

	/// <summary>
	/// Removes the three handlers Initialize added, so the manager stops updating this entry.
	/// </summary>
	public void Clear()
	{
		ProfileManager.OnResourceVariation -= OnResourceVariation;
        ProfileManager.OnMaxResourceVariation -= OnMaxResourceVariation;
		ProfileManager.OnHomeProductionVariation -= OnHomeProductionVariation;
	}

    /// <summary>
    /// The event carries the new total, not a difference; events for other resource types are
    /// ignored.
    /// </summary>
    void OnResourceVariation(ResourceType resourceType, int amount)
    {
        if (resourceType != ResourceType) return;

        CurrentValue = amount;
    }

    /// <summary>
    /// Capacity arrives as a whole map. Only this type's entry is read, and it is written only when
    /// it differs, which avoids a redundant set and recompute.
    /// </summary>
    void OnMaxResourceVariation(ResourceMap map)
    {
        if (MaxValue != map[ResourceType])
            MaxValue = map[ResourceType];
    }

	/// <summary>
	/// Home production also overwrites ProductionPerHour, so the shown rate follows whichever ran
	/// last, this event or OpenDetailInfo.
	/// </summary>
	void OnHomeProductionVariation(ResourceType resourceType, int amount)
	{
		if (resourceType != ResourceType) return;
		
		HomeProduction = amount;
		ProductionPerHour = amount;
	}

	/// <summary>
	/// Unblocks the GUI and hides the panel of every entry of the player, this one included.
	/// </summary>
	public void OnResourceDetailClick()
	{
		mmController.SetBlockGui(false, false);
		foreach(ResourceContext documentResource in Player.Resources.Items)
		{
			documentResource.IsInfoVisible = false;
		}
	}

    /// <summary>
    /// Clamps CurrentValue to MaxValue, then sends the profile the difference between that value
    /// and the stored amount.
    /// </summary>
    public void Applay()
    {
        if (CurrentValue > MaxValue)
            CurrentValue = MaxValue;

        // Example: current 1200, max 1000, stored 800. CurrentValue becomes 1000 and 200 is passed
        // on; a value below the stored amount gives a negative change.
        var ammount = CurrentValue - ProfileManager.GetResourceValue(ResourceType);
        ProfileManager.ChangeResourceValue(ResourceType, ammount, false);
    }



}
