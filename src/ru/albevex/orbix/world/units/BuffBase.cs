/*
 * Base component for buffs attached to a battle unit. ApplyBuff injects services, loads the buff
 * data by name and starts a cooldown that calls the end callback after the buff's duration.
 * RemoveBuff cancels that cooldown and destroys the buff's game object, while StopBuff only
 * destroys it.
 */
using System;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public abstract class BuffBase : MonoBehaviour
    {
        [IoC.Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        [IoC.Inject]
        public world.common.IGameDataManager GameDataManager { protected get; set; }

        [IoC.Inject]
        public world.model.IEffectFactory EffectFactory { protected get; set; }

        protected IBattleController unit;

        protected ICooldownItem buffCooldown;

        protected external.models.BuffData buffData;

        public void SetUnit(IBattleController unit)
        {
            this.unit = unit;
        }

        public virtual void ApplyBuff(Action endCallback)
        {
            // Injection happens here rather than at creation, so the services are usable only from
            // ApplyBuff onward.
            MonoInjection.Inject(this);
            // buffData, and therefore GetDamageMultiplier, is available only after ApplyBuff.
            buffData = GameDataManager.GetBuffData(GetBuffName());
            // The cooldown handle is kept so RemoveBuff can cancel it before it fires.
            buffCooldown = CooldownManager.AddCooldown(buffData.Duration, null, endCallback);
        }

        public void StopBuff()
        {
            Destroy(gameObject);
        }

        public void RemoveBuff()
        {
            CooldownManager.RemoveCooldown(buffCooldown);
            StopBuff();
        }

        public float GetDamageMultiplier()
        {
            return buffData.DamageMultiplier;
        }

        public abstract string GetBuffName();
        public abstract void ShowIcon();
    }
}
