/*
 * On arrival, reports the hit and, while jumps remain, fires the same bullet again at the nearest
 * unvisited target within chain range. It never spawns an end effect or returns itself to the
 * pool. Initialize reads the jump count and range from weapon data, and ShootAt records each
 * target so a chain never hits the same target twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Extensions;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using Assets.Attack.Weapons.Weapons;
using UnityEngine;

namespace Assets.Attack.Weapons.Bullets.Base
{
    public class ChainBullet : BulletBase
    {
        [IoC.Inject]
        public IAttackManager AttackManager
        {
            private get;
            set;
        }

        public float chainDistance = 1f;

        public int targetJump = 2;
        protected int leftJumps;

        protected ITargetBase tempTarget;

        protected List<ITargetBase> visitedTargets = new List<ITargetBase>();

        [IoC.Inject]
        public ICooldownManager CooldownManager
        {
            private get;
            set;
        }

        protected override void OnTargetReached()
        {
            // A target that is no longer attackable, or that the provider rejects, ends the chain
            // without any callback.
            if (!target.IsUnvailableForAttack && weapon.TargetProvider.CheckTarget(target))
            {
                onTargetReached.TryCall(target);

                if (leftJumps > 0)
                {
                    var targets = weapon.TargetProvider.GetTargets().ToList();
                    var ntargets = targets.Where(t => !visitedTargets.Contains(t)).ToList();
                    if (ntargets.Count > 0)
                    {
                        var newtargets = ntargets.OrderBy(t => Vector2.Distance(t.VulnerabilityCenter, Transform.position));

                        // The range is chainDistance times the planet's sector arc length,
                        // measured in x and y only: chainDistance 1.5 with an arc length of 2
                        // allows a jump of up to 3 units.
                        if (Vector2.Distance(newtargets.First().VulnerabilityCenter, Transform.position) <= chainDistance * Profiles.CurrentPlanet.GetSectorArcLengthAtGround())
                        {
                            leftJumps--;
                            // The next leg starts at the previous target's GraphicPosition and
                            // reuses the same callback.
                            ShootAt(newtargets.First(), target.GraphicPosition, onTargetReached);
                        }
                    }
                }
            }
        }

        public override void Initialize(WeaponTemplate weapon)
        {
            // Mathf.RoundToInt rounds halves to even, so a float1 of 2.5 gives 2 jumps and 2.6
            // gives 3.
            leftJumps = Mathf.RoundToInt(weapon.data.float1);
            chainDistance = weapon.data.float2;
            visitedTargets = new List<ITargetBase>();
            base.Initialize(weapon);
        }

        public override void ShootAt(ITargetBase target, Vector3 startPosition, Action<ITargetBase> onTargetReached)
        {
            // The target is marked before base.ShootAt, so it counts as visited even if the base
            // returns early.
            visitedTargets.Add(target);
            base.ShootAt(target, startPosition, onTargetReached);
        }
    }
}
