public partial class AlchemistWindowContext : EZData.Context
{
    /// <summary>
    /// Spell cards for the window, rebuilt by UpdateCardItems: sorted spells first, then any empty
    /// placeholders.
    /// </summary>
    private readonly EZData.Collection<SpellCardItemContext> _privateCardItems = new EZData.Collection<SpellCardItemContext>(false);
    public EZData.Collection<SpellCardItemContext> CardItems { get { return this._privateCardItems; } }

    /// <summary>
    /// Set to CardItems.Count after each rebuild, so bindings can read the list size as a plain
    /// value.
    /// </summary>
    private readonly EZData.Property<int> _privateCountCardItemsProperty = new EZData.Property<int>();
    public EZData.Property<int> CountCardItemsProperty { get { return this._privateCountCardItemsProperty; } }
    public int CountCardItems { get { return this.CountCardItemsProperty.GetValue(); } set { this.CountCardItemsProperty.SetValue(value); } }

    /// <summary>
    /// Starts null. SelectCard points it at the matching item when a TypeID is found.
    /// </summary>
    public readonly EZData.VariableContext<SpellCardItemContext> SelectedCardEzVariableContext = new EZData.VariableContext<SpellCardItemContext>((SpellCardItemContext)null);
    public SpellCardItemContext SelectedCard { get { return this.SelectedCardEzVariableContext.Value; } set { this.SelectedCardEzVariableContext.Value = value; } }

    /// <summary>
    /// Each accessor here reads and writes through its EZData Property object, so code and bindings
    /// share one value.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsSelectedSlotModProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsSelectedSlotModProperty { get { return this._privateIsSelectedSlotModProperty; } }
    public bool IsSelectedSlotMod { get { return this.IsSelectedSlotModProperty.GetValue(); } set { this.IsSelectedSlotModProperty.SetValue(value); } }

    /// <summary>
    /// Copy of the tutorial controller's deck-setting arrow flag, refreshed at the end of each
    /// Init.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsShowArrowUseProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsShowArrowUseProperty { get { return this._privateIsShowArrowUseProperty; } }
    public bool IsShowArrowUse { get { return this.IsShowArrowUseProperty.GetValue(); } set { this.IsShowArrowUseProperty.SetValue(value); } }
}
