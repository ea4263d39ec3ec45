/*
 * A melee ground unit with two special attacks that use same-side units. The whip search collects
 * every nearby grounded unit of id 0 or 1 that has neither boss buff. The throw search returns one
 * id-0 unit that is near the boss but away from the current target. Each Check method runs a fresh
 * search. The falling death uses one of two clip sets picked by a random roll.
 */
using System.Collections.Generic;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;
using System.Linq;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.units
{
    public interface IBigBossController : IGroundUnitController
    {
        List<IUnitController> GetUnitsForWhipAttack();
        IUnitController GetUnitForThrow();
        bool CheckConditionsForThrow();
        bool CheckConditionsForWhipAttack();
        BigBossInformer GetBigBossInformer();
    }

    public class BigBossController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsForGroundUnits, BigBossStateController>, IBigBossController
    {
        public List<IUnitController> GetUnitsForWhipAttack()
        {
            List<IUnitController> units = new List<IUnitController>(TargetManager.GetUnitsById(0, IsEnemy));
            
            units.AddRange(TargetManager.GetUnitsById(1, IsEnemy));

            List<IUnitController> resultUnits = new List<IUnitController>();

            // The reach is half a sector arc, measured from the boss to each unit's vulnerability
            // centre.
            float range = UserPlanet.GetSectorArcLengthAtGround()/2;
            Vector3 current = GetPosition();

            for (int i = 0; i < units.Count; ++i)
            {
                var unit = units[i];
                // Skips units that cannot be attacked and units that are not on the ground.
                if (unit.GetTargetBase().IsUnvailableForAttack || !unit.IsOnGround) continue;

                // Units already carrying a whip or throw buff are left out so that they are not
                // picked twice.
                if (Vector2.Distance(current, unit.VulnerabilityCenter) <= range && !unit.CheckBuff("BigBossWhipBuff") && !unit.CheckBuff("BigBossThrowBuff"))
                {
                    resultUnits.Add(unit);
                }
            }
            return resultUnits;
        }

        public IUnitController GetUnitForThrow()
        {
            if (CurrentTarget == null)
            {
                return null;
            }

            var targetDist = Vector2.Distance(GetPosition(), CurrentTarget.VulnerabilityCenter);
            // No throw happens when the target is on another layer or more than three sector arcs
            // away; with an arc of 100, targets beyond 300 are out.
            if (CurrentTarget.GetLayer() != GetLayer() || targetDist > UserPlanet.GetSectorArcLengthAtGround() * 3)
            {
                return null;
            }

            List<IUnitController> units = TargetManager.GetUnitsById(0, IsEnemy);

            float range = UserPlanet.GetSectorArcLengthAtGround();
            Vector3 current = GetPosition();

            for (int i = 0; i < units.Count; ++i)
            {
                var unit = units[i];
                if (unit.GetTargetBase().IsUnvailableForAttack || !unit.IsOnGround) continue;

                // The first id-0 unit that is within one arc of the boss and more than one arc
                // from the target is thrown, so list order decides ties.
                if (Vector2.Distance(current, unit.VulnerabilityCenter) <= range && Vector2.Distance(CurrentTarget.VulnerabilityCenter, unit.VulnerabilityCenter) > UserPlanet.GetSectorArcLengthAtGround())
                {
                    return unit;
                }
            }

            return null;
        }

        public bool CheckConditionsForThrow()
        {
            // Runs the full throw search again.
            return GetUnitForThrow() != null && CurrentTarget != null;
        }

        public bool CheckConditionsForWhipAttack()
        {
            return GetUnitsForWhipAttack().Any();
        }

        #region implemented abstract members of BaseUnitController

        public override int GetAttackAnimationCount()
        {
            return 2;
        }

        public override int GetUnitId()
        {
            return 11;
        }

        public override float GetIdleAnimationTime()
        {
            return 2f;
        }

        public BigBossInformer GetBigBossInformer()
        {
            return View as BigBossInformer;
        }

        public override bool IsFalingDeath()
        {
            return true;
        }
        public override bool IsRotateInFalingDeath()
        {
            return true;
        }
        public override float GetFalingDeathSpeed()
        {
            return GetUnitData().FallingSpeed / 3f;
        }

        public override string[] GetFalingDeathAnimClips()
        {
            int random = AttackManager.AttackRandom.Range(-10, 10);
            // A positive roll picks clip set 0; zero or a negative roll picks set 1.
            if(random > 0)
                return new string[] { "falling_transition0", "falling0", "falling_end0" };
            else
                return new string[] { "falling_transition1", "falling1", "falling_end1" };

        }
        #endregion


    }
}
