/*
 * Big boss whip attack. Start plays the whip animation and sound, then schedules the hit at 0.55
 * and the end at 0.70 after Start. The hit plays the whip effect and gives BigBossWhipBuff to each
 * affected target that is still attackable and has neither the whip nor the throw buff, so no unit
 * is buffed twice. The end calls Stop, and ForceStop cancels both pending steps.
 */
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.units
{
	public class WhipAttackState : BaseUnitState, IWhipAttackState, IUnitState
	{
	    public WhipAttackState() : base() { }

        [Inject]
        public ISoundManager SoundManager { protected get; set; }

        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        protected IBigBossController bigBossController;
        private const string WhipAnimationKey = "attacking_whip";
        protected List<IUnitController> affectedTargets;
        protected ICooldownItem onWhipAttackCooldown;
        protected ICooldownItem onWhipAnimationEndCooldown;


        public override void Initialize(IBattleController battleController)
        {
	        base.Initialize(battleController);
            bigBossController = controller as IBigBossController;
        }

        public override void Start()
        {
            animatorHelper.PlayAnimation(WhipAnimationKey);
            SoundManager.PlayOnce(SoundTrigger.Attack_Unit_Whip);
            onWhipAttackCooldown = CooldownManager.AddCooldown(0.55f, null, () => OnWhipAttack());
            onWhipAnimationEndCooldown = CooldownManager.AddCooldown(0.70f, null, () => OnEndWhipAnimation());
        }

        private void OnEndWhipAnimation()
        {
            Stop();
        }

        private void OnWhipAttack()
        {
            bigBossController.GetBigBossInformer().whipAttackEffect.Play();
            // The list given to SetAffectedTargets is read only here and is kept by reference, so
            // it must be set before the hit fires and reflects any changes made by then.
            foreach (var targetController in affectedTargets)
            {
                if (targetController.GetTargetBase().IsUnvailableForAttack == true)
                {
                    continue;
                }
                if (targetController.CheckBuff(BuffName.BigBossWhipBuff) == false && targetController.CheckBuff(BuffName.BigBossThrowBuff) == false)
                {
                    targetController.AddBuff<BigBossWhipBuff>();
                }
            }
        }

		public override void Update()
		{
		}

        public override void ForceStop()
        {
            animatorHelper.StopAnimation(WhipAnimationKey);
            CooldownManager.RemoveCooldown(onWhipAttackCooldown);
            CooldownManager.RemoveCooldown(onWhipAnimationEndCooldown);
        }

        public void SetAffectedTargets (List<IUnitController> affectedTargets)
        {
            this.affectedTargets = affectedTargets;
        }
	}
}
