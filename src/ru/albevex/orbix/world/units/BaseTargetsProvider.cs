/*
 * Base for target providers: a subclass supplies candidates through GetTargets, and CheckTarget
 * decides which of them survive. SetCurrentUnit binds the unit and builds a mask of the target
 * types its weapon excludes, so it must run before any check. GetFilterTargets chains the two
 * steps.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.world.units
{
    public abstract class BaseTargetsProvider : ITargetProvider
    {
        [IoC.Inject] public IAttackManager AttackManager { protected get; set; }
        [IoC.Inject] public ITargetManager TargetManager { protected get; set; }
        [IoC.Inject] public IProfiles Profiles { protected get; set; }

        protected IBattleController currentUnit;
        protected bool[] targetExcludedMask;

        public abstract List<ITargetBase> GetTargets();

        protected BaseTargetsProvider()
        {
        }

        public List<ITargetBase> GetFilterTargets()
        {
            return this.FilterTargets(GetTargets());
        }

        public void SetCurrentUnit(IBattleController target)
        {
            this.currentUnit = target;
            // The mask has one slot per TargetTypeEnum value and is indexed by the enum's integer
            // value. With a null unit every slot stays false.
            this.targetExcludedMask = new bool[Enum.GetValues(typeof (TargetTypeEnum)).Length];

            if (target != null)
            {
                List<TargetTypeEnum> targetsExcluded = target.WeaponData.GetExcludedTargets();
                if (targetsExcluded != null)
                {
                    for (int i = 0; i < targetsExcluded.Count; i++)
                    {
                        this.targetExcludedMask[(int) targetsExcluded[i]] = true;
                    }
                }
            }
        }

        public List<ITargetBase> FilterTargets(List<ITargetBase> list)
        {
            // Walks backwards so that RemoveAt does not shift entries still to be checked. The
            // input list itself is modified and returned.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!this.CheckTarget(list[i]))
                {
                    list.RemoveAt(i);
                }
            }

            return list;
        }

        public virtual bool CheckTarget(ITargetBase target)
        {
            if (this.targetExcludedMask[(int) target.TargetType])
            {
                return false;
            }

            return true;
        }
    }
}
