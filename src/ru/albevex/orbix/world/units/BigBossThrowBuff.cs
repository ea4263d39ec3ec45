/*
 * A buff that is applied by BuffBase and then shows a BigBossThrowBuffEffect icon on its unit,
 * through IUnitController, for the buff's configured duration.
 */
using ru.albevex.orbix.world.effects;

namespace ru.albevex.orbix.world.units
{
    public class BigBossThrowBuff : BuffBase
    {
        public override string GetBuffName()
        {
            return "BigBossThrowBuff";
        }

        public override void ShowIcon()
        {
            var controller = unit as IUnitController;
            controller.ShowIconEffect<BigBossThrowBuffEffect>(buffData.Duration);
        }

        public override void ApplyBuff(System.Action endCallback)
        {
            base.ApplyBuff(endCallback);
            ShowIcon();
        }
    }
}
