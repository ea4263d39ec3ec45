/*
 * A click on a spell card that is neither an info card nor empty selects its spell type in the
 * root context's alchemist window.
 */
using EZData;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;

public class SpellCardItemContext : global::src.Windows.BattleDeckSettings.BattleCardItemContext
{
	public void OnClick()
	{
		if (IsInfoCard) return;
		if (!IsEmpty)
		{
			this.GetRootContext().AlchemistWindow.SelectCard(spellData.TypeID);
		}
	}
}
