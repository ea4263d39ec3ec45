/*
 * Plays the terrain attack animation for the weapon data's float1 duration, then stops through a
 * cooldown. Stop clears the flag before the base Stop, and ForceStop cancels the cooldown and
 * clears the flag. StartIdle is virtual, so subclasses can change what plays on start, and each
 * stage writes a test log entry.
 */
using UnityEngine;
using IoC;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public class ShamanSectorState : BaseUnitState, IShamanSectorState, IUnitState
	{
        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }
        
	    public ShamanSectorState() : base() { }

		protected ICooldownItem idleCooldown;
		protected IUnitController unitController;

	    protected const string ShamanSectorAnimationKey = "attackingTerrain";

		public override void Start()
		{
			unitController = controller as IUnitController;
			float durationCash = controller.GetWeapon().data.float1;
            // The handle is kept so ForceStop can remove the cooldown before it fires Stop.
            idleCooldown = CooldownManager.AddCooldown(durationCash, null, () => Stop());
			StartIdle();
            TestLogger.AddLog("ShamanSectorState ", "Start");
		}

        protected virtual void StartIdle()
        {
            animatorHelper.SetAnimatorBool(ShamanSectorAnimationKey, true, 1f);
        }

	    public override void Update()
		{
		}

        protected override void Stop()
        {
            animatorHelper.SetAnimatorBool(ShamanSectorAnimationKey, false, 1f);
            base.Stop();
            TestLogger.AddLog("ShamanSectorState ", "Stop");
        }

	    public override void ForceStop()
	    {
			CooldownManager.RemoveCooldown(idleCooldown);
            animatorHelper.SetAnimatorBool(ShamanSectorAnimationKey, false, 1f);
            TestLogger.AddLog("ShamanSectorState ", "ForceStop");
        }
	}
}
