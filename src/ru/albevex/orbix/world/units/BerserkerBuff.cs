/*
 * A buff that applies through BuffBase and then calls ShowIcon, which is empty here, so it shows
 * no icon.
 */
namespace ru.albevex.orbix.world.units{
    public class BerserkerBuff : BuffBase
    {
        public override string GetBuffName()
        {
            return "BerserkerBuff";
        }

        public override void ShowIcon()
        {
        }

        public override void ApplyBuff(System.Action endCallback)
        {
            base.ApplyBuff(endCallback);
            ShowIcon();
        }
    }
}
