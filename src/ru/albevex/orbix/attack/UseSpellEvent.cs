/*
 * Replays a spell use: PerformAction takes the spell at index actionParameter from the list given
 * to SetCurrentSpells and casts it at the event position, so SetCurrentSpells must be called
 * first.
 */
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.attack;
using System.Collections.Generic;


namespace ru.albevex.orbix.attack
{
public class UseSpellEvent : BattleEvent
{
    private List<SpellData> currentSpells;

    public void SetCurrentSpells(List<SpellData> spells)
    {
        currentSpells = spells;
    }

    public override void PerformAction()
    {
        SpawnUnitManager.UseSpell(currentSpells[actionParameter], position, false);
    }
}
}
