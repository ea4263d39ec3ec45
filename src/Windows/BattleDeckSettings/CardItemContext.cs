/*
 * Clicking a card that is not an info card hides the plus buttons for its unit type, stores it as
 * the selected card and deselects all cards; only after that is this card marked selected.
 */
using EZData;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;

namespace src.Windows.BattleDeckSettings
{
	public class CardItemContext : BattleCardItemContext
	{
		public virtual void OnClick()
		{
			if (!IsInfoCard)
				MakeSelected();
		}

		public void MakeSelected()
		{
			this.GetRootContext().BattleDeckSetting.HideAllPlusButton(unitData.TypeID);
			this.GetRootContext().BattleDeckSetting.SelectedCard = this;
			this.GetRootContext().BattleDeckSetting.DeSelectAll();
			IsSelected = true;
		}
	}
}
