/*
 * Ground walk that can stop itself inside a target sector. Each frame, Update compares the sector
 * under the unit with the target. On the first match after StartAction it calls
 * OnTargetSectorReached, which by default stops the walk after a short cooldown. With no target
 * set, the walk continues until it is stopped from outside.
 */
using UnityEngine;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.managers;
using IoC;

public class CitizenMoveState : NeutralGroundMoveState
{
    [Inject]
    public ICooldownManager CooldownManager { private get; set; }

    private IPlanetSector targetSector;

    public override void StartAction()
    {
        base.StartAction();
        onTargetSectorReached = false;
        // Runs the check at once, so a unit that is already inside the target sector is handled in
        // the same frame.
        Update();
    }


    

    public void SetTargetSector(IPlanetSector planetSector)
    {
        targetSector = planetSector;
    }

    protected bool onTargetSectorReached;

    private void Update()
    {
        if (!isMoving)
            return;
        if (targetSector == null)
            return;
        if (onTargetSectorReached)
            return;
        if (targetSector.Index == Profiles.CurrentPlanet.GetSectorByWorldPosition(transform.position).Index)
        {
            OnTargetSectorReached();
            onTargetSectorReached = true;
        }
    }


    protected virtual void OnTargetSectorReached()
    {
        CooldownManager.AddCooldown(0.2f, null, () =>
        {
            StopAction();
        }, 0, 0.1f);

    }


}
