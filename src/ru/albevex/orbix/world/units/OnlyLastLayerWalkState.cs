/*
 * Walk state with a fixed currentUnitNumber of 14 that ignores writes. After stopping it does not
 * restart while the target's sector has a different layer type. When no intersection is found off
 * an island, it walks toward the target's sector for a tick count derived from the angle gap.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
namespace ru.albevex.orbix.world.units
{
	public class OnlyLastLayerWalkState : GroundUnitWalkState, IOnlyLastLayerWalkState, IGroundUnitWalkState, IWalkState, IUnitState
	{
		public OnlyLastLayerWalkState() : base() { }

	    protected override int currentUnitNumber 
	    {
            get { return 14; }
            set {}
        }

        public override void Start()
        {
            base.Start();
        }

        protected override void Stop()
        {
            base.Stop();
        }

        protected override bool IsStartAfterStop()
        {
	       if(controller.GetTargetBase().GetSector().GetSectorLayerType() != target.GetSector().GetSectorLayerType())
	       {
		        return false;
	       }
	       return base.IsStartAfterStop();
        }

        protected override void ToReactNotHasIntersection(bool IsInland)
        {
            if (IsInland)
            {
                base.ToReactNotHasIntersection(IsInland);
            }
            else
            {
                // An unattackable target ends the walk instead of setting a heading.
                if (target.IsUnvailableForAttack)
                {
                    Stop();
                    return;
                }
                unitController.ChooseDirection(target.GetSector().transform.position);
                float num = Mathf.Abs(Mathf.DeltaAngle(UserPlanet.GetAngleByCoords(controller.GetPosition()), UserPlanet.GetAngleByCoords(target.GetSector().transform.position)));
                // Ticks are the angular gap over movement speed, floored: a gap of 31 at speed 2
                // gives 15 ticks.
                fixedUpdateCount = Mathf.FloorToInt(Mathf.Abs(num / movementSpeed));
            }
        }
	}
}
