/*
 * Catapult attack that, on each shot, scatters four projectiles around the target instead of
 * firing once. It takes the target's angle on the current planet, builds four ground points at
 * that angle and at random offsets on both sides, then fires at them in random order with power
 * falling on each shot.
 */
using IoC;

public class CatapultAttackState : ru.albevex.orbix.world.units.BaseUnitAttackState
{
    [Inject]
    public ru.albevex.orbix.world.model.IProfiles Profiles { protected get; set; }

    protected override void Shoot()
    {
        // Angle of the target's vulnerability centre on the planet; each scatter point is placed
        // by shifting this angle.
        float targetTangle = Profiles.CurrentPlanet.GetAngleByCoords(target.VulnerabilityCenter);
        
        // One point at the target's angle, one 2 to 5 and one 6 to 10 ahead, and one 2 to 5
        // behind; the layer check passes whether the target sits on the Island layer.
        System.Collections.Generic.List<ITargetBase> targets = new System.Collections.Generic.List<ITargetBase>()
        {
           new ru.albevex.orbix.world.units.TargetBase(Profiles.CurrentPlanet.GetPointByAngle(targetTangle, target.GetLayer() == ru.albevex.orbix.world.common.SectorLayerType.Island, 0)),
           new ru.albevex.orbix.world.units.TargetBase(Profiles.CurrentPlanet.GetPointByAngle(targetTangle + AttackManager.AttackRandom.Range(2f, 5f), target.GetLayer() == ru.albevex.orbix.world.common.SectorLayerType.Island, 0)),
           new ru.albevex.orbix.world.units.TargetBase(Profiles.CurrentPlanet.GetPointByAngle(targetTangle + AttackManager.AttackRandom.Range(6f, 10f), target.GetLayer() == ru.albevex.orbix.world.common.SectorLayerType.Island, 0)),
           new ru.albevex.orbix.world.units.TargetBase(Profiles.CurrentPlanet.GetPointByAngle(targetTangle - AttackManager.AttackRandom.Range(2f, 5f),target.GetLayer() == ru.albevex.orbix.world.common.SectorLayerType.Island, 0))
        };

        // Used for all three power arguments of ShootAt: 1, 0.8, 0.6 and 0.4 over the four shots.
        float muliplypower = 1;
        
        while(targets.Count != 0)
        {
            // The upper bound equals the current count, so the index picks one of the points still
            // left; removing it afterwards fires each point once.
            int index = AttackManager.AttackRandom.Range(0, targets.Count);

            ITargetBase t = targets[index];
            weapon.ShootAt(t, controller.View.bulletOut.transform.position, muliplypower, muliplypower, muliplypower);
            muliplypower -= 0.2f;
            targets.RemoveAt(index);
        }
    }

}
