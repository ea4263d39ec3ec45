/*
 * Mirrors the battle deck's slots as a list of bindable card contexts. Init walks the slot indices
 * up to the deck manager's slot count and reuses existing item contexts by position. A new,
 * injected item is made only where the collection is still too short, so repeated Init calls
 * refill the list rather than growing it. Each slot is loaded from a temporary
 * AttackCardItemContext that describes an empty slot, a spell or a unit.
 */
using EZData;
using IoC;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using src.Windows.BattleDeckSettings;
using UnityEngine;

public class VisitBattleCardsContext : Context
{
    [Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [Inject]
    public IContainer Container { protected get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

    [Inject]
    public IBattleDeckManager BattleDeckManager { private get; set; }
    
    [Inject]
    public ISoundManager SoundManager { private get; set; }

    [Inject]
    public INdataContextFactory NDataContextFactory { private get; set; }

    /// <summary>
    /// Items are only ever added, never removed. If the slot count later shrinks, items past the
    /// new count keep their last state.
    /// </summary>
    readonly Collection<AttackCardItemContext> _privateDeckItems = new Collection<AttackCardItemContext>(false);
    public Collection<AttackCardItemContext> DeckItems { get { return _privateDeckItems; } }
    #region Show
    readonly Property<bool> _privateShowProperty = new Property<bool>();
    public Property<bool> ShowProperty { get { return _privateShowProperty; } }

    public bool Show
    {
        get { return ShowProperty.GetValue(); }
        set { ShowProperty.SetValue(value); }
    }
    #endregion; // Show

    public void Init(bool changeSelectedItem = true)
    {
        Show = true;

        // The returned list is indexed by the same slot index i, so it must hold at least
        // GetSlotsCount entries.
        var items = BattleDeckManager.GetItems();
        for (int i = 0; i < BattleDeckManager.GetSlotsCount(); i++)
        {

            AttackCardItemContext item;
            // Reuse by position. With 3 existing items and 5 slots, indexes 0 to 2 are reused and
            // items 3 and 4 are created.
            if (DeckItems.Count > i)
            {
                item = DeckItems.GetItem(i);
            }
            else
            {
                item = new AttackCardItemContext();
                // The new item gets its injected dependencies before it joins the collection and
                // before Init runs on it.
                Container.Inject(item);
                DeckItems.Add(item);
            }
            // An empty slot is loaded with CardCount 0 and every other field left at its default.
            if (items[i].IsEmpty)
            {
                var data = new AttackCardItemContext()
                {
                    CardCount = 0                                 
                };
                item.Init(data);
            }
            else
            {
                // A type other than SPELL or UNIT matches no case. A reused item then keeps its
                // previous contents, and a new item stays uninitialized.
                switch (items[i].Type)
                {
                    case CardType.SPELL:
                        var spell = BattleDeckManager.GetSpellData(items[i].TypeId);
                        var spellContext = new AttackCardItemContext()
                        {
                            SpriteName = spell.Icon,
                            ManaCost = spell.StartManaCost,
                            spellData = spell,
                            RareCard = spell.RareCard,
                            CardCount = -1,
                            Use32Bit = true,
                            LevelStr = Localization.Get("LevelLbl", true) + " " + spell.Level,
                            LevelStrColor = BattleCardItemContext.GetLevelStrColor(spell.RareCard),
                            BgLevel = BattleCardItemContext.GetBgLevel(spell.RareCard),
                            isSpell = true,
                            CardColor = Color.white
                        };
                        item.Init(spellContext);                       
                        break;
                    case CardType.UNIT:
                        var unit = BattleDeckManager.GetUnitData(items[i].TypeId);
                        // The default group count sets both the displayed unit count and the mana
                        // cost derived from it.
                        int count = unit.DefoltGroupCount;
                        int manaCost = unit.GetManaCost(count);
                        var unitContext = new AttackCardItemContext()
                        {
                            SpriteName = unit.Icon + "_normal",
                            Count = count,
                            CardCount = -1,
                            RareCard = unit.RareCard,
                            ManaCost = manaCost,
                            unitData = unit,
                            LevelStr = Localization.Get("LevelLbl", true) + " " + unit.Level,
                            LevelStrColor = BattleCardItemContext.GetLevelStrColor(unit.RareCard),
                            BgLevel = BattleCardItemContext.GetBgLevel(unit.RareCard),
                            isUnit = true,
                            CardColor = Color.white
                        };
                        item.Init(unitContext);
                        break;
                }
            }
        }
    }
}
