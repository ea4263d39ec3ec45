/*
 * Holds a ground unit in its landing animation for the unit data's WaitAfterLanding time and then
 * ends through a cooldown that calls Stop. ForceStop cancels that cooldown and clears the landing
 * flag.
 */
using ru.albevex.orbix.world.managers;
using IoC;
using ru.albevex.orbix.world.common;
using UnityEngine;
namespace ru.albevex.orbix.world.units
{
    public class LandState : BaseUnitState, ILandState, IUnitState
    {
        public LandState() : base() { }
        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        protected ICooldownItem waitCooldown;
        protected IGroundUnitController groundUnitController;

        protected const string LandingAnimationKey = "landing";

        public override void Initialize(IBattleController battleController)
        {
            base.Initialize(battleController);
            groundUnitController = battleController as IGroundUnitController;
        }

        public override void Start()
        {
            // The handle is kept so ForceStop can remove the cooldown; otherwise Stop could still
            // fire after the state was left.
            waitCooldown = CooldownManager.AddCooldown(groundUnitController.GetUnitData().WaitAfterLanding, null, () => Stop(), 0f, 0.1f);
            animatorHelper.SetAnimatorBool(LandingAnimationKey, true, 1f);
        }

        public override void Update()
        {
        }

        public override void ForceStop()
        {
            CooldownManager.RemoveCooldown(waitCooldown);
            animatorHelper.SetAnimatorBool(LandingAnimationKey, false, 1f);
        }
    }
}
