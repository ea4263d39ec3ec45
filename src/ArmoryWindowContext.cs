public partial class ArmoryWindowContext : EZData.Context
{
    /// <summary>
    /// Slot 0 holds the island item and later slots the weapons. Items persist across Init calls.
    /// </summary>
    private readonly EZData.Collection<src.Windows.BattleDeckSettings.ArmoryItemContext> _privateCardItems = new EZData.Collection<src.Windows.BattleDeckSettings.ArmoryItemContext>(false);
    public EZData.Collection<src.Windows.BattleDeckSettings.ArmoryItemContext> CardItems { get { return this._privateCardItems; } }

    /// <summary>
    /// Set to CardItems.Count at the end of each rebuild, including any leftover items.
    /// </summary>
    private readonly EZData.Property<int> _privateCountCardItemsProperty = new EZData.Property<int>();
    public EZData.Property<int> CountCardItemsProperty { get { return this._privateCountCardItemsProperty; } }
    public int CountCardItems { get { return this.CountCardItemsProperty.GetValue(); } set { this.CountCardItemsProperty.SetValue(value); } }

    /// <summary>
    /// Null until Init runs with changeSelected, which points it at the island item in slot 0.
    /// </summary>
    public readonly EZData.VariableContext<src.Windows.BattleDeckSettings.ArmoryItemContext> SelectedCardEzVariableContext = new EZData.VariableContext<src.Windows.BattleDeckSettings.ArmoryItemContext>((src.Windows.BattleDeckSettings.ArmoryItemContext)null);
    public src.Windows.BattleDeckSettings.ArmoryItemContext SelectedCard { get { return this.SelectedCardEzVariableContext.Value; } set { this.SelectedCardEzVariableContext.Value = value; } }
}
