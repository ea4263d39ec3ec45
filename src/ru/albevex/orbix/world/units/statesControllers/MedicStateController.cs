/*
 * Controls a flying unit with idle, die, walk, MedicAttackState, take-off and freeze states, and
 * ties a staff effect on its view to state starts. The effect is shown when an attack starts and
 * hidden when walking, idling or dying starts. After an attack, the unit stays on the current
 * target only while that target is attackable and below full health, walking into range if needed.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class MedicStateController : BaseAirUnitStateController
    {
        /// <summary>
        /// Cache for the view cast, filled on first access through medicInformer.
        /// </summary>
        private MedicInformer _medicInformer;

        public MedicStateController()
        {
        }

        protected MedicInformer medicInformer
        {
            get
            {
                // Requires controller.View to be a MedicInformer. The as-cast gives null otherwise
                // and is retried on each access while the cache is empty.
                if (this._medicInformer == null)
                {
                    this._medicInformer = this.controller.View as MedicInformer;
                }

                return this._medicInformer;
            }
        }

        public override void AttackInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<IdleState>();
            this.InitState<DieState>();
            this.InitState<AirUnitWalkState>();
            this.InitState<MedicAttackState>();
            this.InitState<TakeOffState>();
            this.InitState<FreezeState>();

            if (controller.IsAgritTargetAfterStartAttack())
            {
                this.SubscribeAfterStart<IAttackState>(this.SetThisForAttack);
            }
            // Subscriptions are added after all states are registered. On attack start, both
            // ShowStaffEffect and, when enabled, SetThisForAttack run.
            this.SubscribeAfterStart<AirUnitWalkState>(HideStaffEffect);
            this.SubscribeAfterStart<IAttackState>(ShowStaffEffect);
            this.SubscribeAfterStart<IIdleState>(HideStaffEffect);
            this.SubscribeAfterStart<IDieState>(HideStaffEffect);
        }

        public override void BarrakInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<IdleState>();
        }

        protected override void TransitAfterAttackState()
        {
            if (this.controller.FindTarget(true))
            {
                // A target at full health (HPInPercent 1) or one no longer attackable leads to
                // idle instead of walk or attack.
                if (!this.controller.CurrentTarget.IsUnvailableForAttack && this.controller.CurrentTarget.HPInPercent < 1)
                {
                    if (this.controller.CheckAttackDistance())
                    {
                        this.EnterState<IAttackState>();
                    }
                    else
                    {
                        this.EnterState<IWalkState>();
                    }
                }
                else
                {
                    this.EnterState<IIdleState>();
                }
            }
            else
            {
                this.EnterState<IIdleState>();
            }
        }

        protected void HideStaffEffect()
        {
            // Static units keep the effect. For other units it is deactivated only when it exists
            // and is currently playing.
            if (!this.GetController<IUnitController>().isStatic && this.medicInformer.staffEffect != null && this.medicInformer.staffEffect.isPlaying)
            {
                this.medicInformer.staffEffect.gameObject.SetActive(false);
            }
        }

        protected void ShowStaffEffect()
        {
            // Starting is skipped while the effect is already playing, so repeated attack starts
            // do not restart it.
            if (this.medicInformer.staffEffect != null && !this.medicInformer.staffEffect.isPlaying)
            {
                this.medicInformer.staffEffect.Play();
                this.medicInformer.staffEffect.gameObject.SetActive(true);
            }
        }
    }
}
