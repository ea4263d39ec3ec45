/*
 * Buff named BigBossWhipBuff that, once applied, shows a BigBossWhipBuffEffect icon on its unit
 * for the configured duration.
 */
using System;
using ru.albevex.orbix.world.effects;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class BigBossWhipBuff : BuffBase
    {
        public override string GetBuffName()
        {
            return "BigBossWhipBuff";
        }

        public override void ShowIcon()
        {
            var unitController = unit as IUnitController;
            unitController.ShowIconEffect<BigBossWhipBuffEffect>(buffData.Duration);
        }

        public override void ApplyBuff(Action endCallback)
        {
            // base.ApplyBuff must run first because it loads buffData, which ShowIcon reads for
            // the duration.
            base.ApplyBuff(endCallback);
            ShowIcon();
        }
    }
}
