/*
 * Each shot fires four projectiles at points around the target's angle on the target's layer. One
 * lands at the angle itself. Two land ahead, offset by 2–5 and 6–10, and one lands behind, offset
 * by 2–5. They are fired in random order with a scale that drops by 0.2 per shot, so the four
 * shots use 1, 0.8, 0.6 and 0.4 in whatever order the points are drawn.
 */
using System;
using System.Collections.Generic;
using IoC;
using Assets.Attack.Weapons.Weapons;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.units
{
	public class MortairStoneAttackState : BaseUnitAttackState
	{
		public MortairStoneAttackState() : base() { }

        [Inject]
        public ru.albevex.orbix.world.model.IProfiles Profiles { protected get; set; }

        protected override void Shoot()
        {
            float angle = Profiles.CurrentPlanet.GetAngleByCoords(target.VulnerabilityCenter);
                    // The points are positions only, with no target object attached, so the shots
                    // hit the ground around the target.
                    List<ITargetBase> targetBaseList = new List<ITargetBase>
                    {
                        new TargetBase(Profiles.CurrentPlanet.GetPointByAngle(angle, target.GetLayer()==SectorLayerType.Island, 0f)),
                        new TargetBase(Profiles.CurrentPlanet.GetPointByAngle(angle + AttackManager.AttackRandom.Range(2f, 5f), target.GetLayer()==SectorLayerType.Island, 0f)),
                        new TargetBase(Profiles.CurrentPlanet.GetPointByAngle(angle + AttackManager.AttackRandom.Range(6f, 10f), target.GetLayer()==SectorLayerType.Island, 0f)),
                        new TargetBase(Profiles.CurrentPlanet.GetPointByAngle(angle - AttackManager.AttackRandom.Range(2f, 5f), target.GetLayer()==SectorLayerType.Island, 0f))
                    };
                    float randomDamage = 1;

                    while (targetBaseList.Count != 0)
                    {
                        // Drawing a random index and removing it gives a random firing order, and
                        // the same falling scale is passed to all three scale arguments.
                        int id = AttackManager.AttackRandom.Range(0, targetBaseList.Count);
                        ITargetBase targetBase = targetBaseList[id];
                        weapon.ShootAt(targetBase, controller.View.bulletOut.transform.position, randomDamage, randomDamage, randomDamage, null);
                        randomDamage -= 0.2f;
                        targetBaseList.RemoveAt(id);
                    }
        }
	}
}
