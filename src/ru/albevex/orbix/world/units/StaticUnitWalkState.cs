/*
 * Walk state for units that never move: every member is empty, so it never ends itself and ignores
 * targets and speed binding.
 */
using UnityEngine;
namespace ru.albevex.orbix.world.units
{
	public class StaticUnitWalkState : BaseUnitState, IWalkState, IUnitState
	{
		public StaticUnitWalkState() : base() { }

        public void BindMovementSpeed()
        {
        }

		
		public void SetTarget(ITargetBase targetBase)
		{
		}

        public override void Start()
        {
        }

        public override void Update()
        {
        }

		public override void ForceStop()
	    {
	    }
	}
}
