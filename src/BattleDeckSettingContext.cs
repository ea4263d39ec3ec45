/*
 * Builds the deck window's card list from the game's unit data and the player's unit level map,
 * keeping only units whose IsSold flag is set, and tracks the selected card and the unit type
 * whose add buttons are hidden. Init reads the injected managers and container, so it must run
 * after injection. Cards, SelectedCard and HiddenPlusTypeId are bound properties, so views that
 * observe them follow their changes.
 */
using EZData;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using src.Windows.BattleDeckSettings;

/// <summary>
/// The battle deck window: a card per unit the player can train and the selected one. HiddenPlusTypeId is the unit
/// type whose add buttons are hidden while its card is selected.
/// </summary>
public class BattleDeckSettingContext : Context
{
    [Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [Inject]
    public IContainer Container { private get; set; }

    readonly Collection<CardItemContext> _privateCards = new Collection<CardItemContext>(false);
    public Collection<CardItemContext> Cards { get { return _privateCards; } }

    public readonly VariableContext<CardItemContext> SelectedCardEzVariableContext = new VariableContext<CardItemContext>(default(CardItemContext));
    public CardItemContext SelectedCard { get { return SelectedCardEzVariableContext.Value; } set { SelectedCardEzVariableContext.Value = value; } }

    readonly Property<int> _privateHiddenPlusTypeIdProperty = new Property<int>();
    public Property<int> HiddenPlusTypeIdProperty { get { return _privateHiddenPlusTypeIdProperty; } }
    public int HiddenPlusTypeId { get { return HiddenPlusTypeIdProperty.GetValue(); } set { HiddenPlusTypeIdProperty.SetValue(value); } }

    public void Init(bool changeSelected = true)
    {
        // Clearing first means a repeated Init rebuilds the list instead of appending duplicate
        // cards.
        Cards.Clear();
        foreach (UnitData unit in GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap()))
        {
            if (!unit.IsSold)
                continue;
            CardItemContext card = new CardItemContext();
            // The card is injected before card.Init, so its injected members are already set when
            // Init runs.
            Container.Inject(card);
            card.Init(unit, false);
            Cards.Add(card);
        }
        // When changeSelected is false, or no unit passed the IsSold filter, no card is selected
        // here and the earlier selection state is left alone.
        if (changeSelected && Cards.Count > 0)
        {
            Cards.GetItem(0).MakeSelected();
        }
    }

    /// <summary>
    /// Only stores the type id; nothing in this method touches the buttons themselves.
    /// </summary>
    public void HideAllPlusButton(int typeId)
    {
        HiddenPlusTypeId = typeId;
    }

    /// <summary>
    /// Clears IsSelected on every card but leaves SelectedCard unchanged.
    /// </summary>
    public void DeSelectAll()
    {
        for (int i = 0; i < Cards.Count; i++)
        {
            Cards.GetItem(i).IsSelected = false;
        }
    }
}
