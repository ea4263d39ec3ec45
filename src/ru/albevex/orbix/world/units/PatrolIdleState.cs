/*
 * Idles for the unit's idle animation time through a cooldown, then stops. On each Stop the unit
 * may flip direction, which happens when AttackRandom.Range(0, 7) returns 0. ForceStop cancels the
 * cooldown and clears the idle flag.
 */
using System;
using UnityEngine;
using IoC;
using ru.albevex.orbix.world.managers;
namespace ru.albevex.orbix.world.units
{
	public class PatrolIdleState : BaseUnitState, IIdleState, IUnitState
	{
        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }
        
	    public PatrolIdleState() : base() { }

		protected ICooldownItem idleCooldown;
		protected IUnitController unitController;

	    protected const string IdleAnimationKey = "idle";

		public override void Start()
		{
			unitController = controller as IUnitController;
			idleCooldown = CooldownManager.AddCooldown(unitController.GetIdleAnimationTime(), null, () => Stop());
			animatorHelper.SetAnimatorBool(IdleAnimationKey, true, 1f);
		}

	    private void Rotate()
	    {
		    if (AttackManager.AttackRandom.Range(0, 7) == 0)
		    {
		    	unitController.ChangeDirection();
		    }
	    }

		public override void Update()
		{
		}

	    /// <summary>
	    /// Direction is possibly changed before the base Stop reports completion.
	    /// </summary>
	    protected override void Stop()
	    {
	        Rotate();
	        base.Stop();
	    }

	    public override void ForceStop()
	    {
			CooldownManager.RemoveCooldown(idleCooldown);
            animatorHelper.SetAnimatorBool(IdleAnimationKey, false, 1f);
	    }
	}
}
