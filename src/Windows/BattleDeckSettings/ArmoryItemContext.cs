using ru.albevex.orbix.unils.extensions;

namespace src.Windows.BattleDeckSettings
{
	/// <summary>
	/// Card of the armory window (the island, then the defence weapons); a click makes it the window's selected card.
	/// </summary>
	public class ArmoryItemContext : BattleCardItemContext
	{
		public override void OnClick()
		{
			if (IsInfoCard)
				return;
			ArmoryWindowContext window = this.GetRootContext().ArmoryWindow;
			for (int i = 0; i < window.CardItems.Count; i++)
				window.CardItems.GetItem(i).IsSelected = false;
			window.SelectedCard = this;
			IsSelected = true;
		}
	}
}
