/*
 * Picks one attack target for a battle controller from the list an ITargetProvider supplies,
 * choosing the nearest target that passes Filter. FindTarget stores the controller in a field that
 * GetRez and Filter read, so it must run before them, and SetTargetProvider must be called before
 * any search. Priority types set through SetTargetPriority narrow a first pass, and ChooseTarget
 * falls back to a pass without them when nothing qualifies. Subclasses change the result by
 * overriding Filter, GetRez or ChooseTarget.
 */
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using UnityEngine;
using System;
using System.Linq;

namespace ru.albevex.orbix.world.attack
{

    public class TargetSelectorDistance : ITargetSelector
    {

        [Inject]
        public IProfiles Profiles { protected get; set; }

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        [Inject]
        public ITargetManager TargetManager { protected get; set; }

        protected ITargetProvider targetProvider;

        /// <summary>
        /// Indexed by the integer value of each TargetTypeEnum member. It is null until
        /// SetTargetPriority runs, and ChooseTarget only reads it once isCachePriorities is true.
        /// </summary>
        protected bool[] targetPriorityMask;
        protected bool isCachePriorities;
        protected bool havePriorities;
        protected IBattleController controller;

        protected IUserPlanet Planet
        {
            get
            {
                return Profiles.CurrentPlanet;
            }
        }

        public TargetSelectorDistance()
        {
        }

        public virtual ITargetBase FindTarget(IBattleController controller, IPlanetSector currentSector, bool includeUnits = true,
            bool includeBuildings = true)
        {
            // The include flags are not read here; the result depends only on the provider's list
            // and Filter.
            this.controller = controller;
            var target = ChooseTarget(currentSector);
            return target;
        }

        public void SetTargetProvider(ITargetProvider provider)
        {
            targetProvider = provider;
        }

        public void SetTargetPriority(List<TargetTypeEnum> priority)
        {
            // The array length is the number of enum members, so each enum value cast to int must
            // be below that count. An empty list leaves every entry false and does not set
            // isCachePriorities.
            targetPriorityMask = new bool[Enum.GetValues(typeof(TargetTypeEnum)).Length];
            for(int i = 0; i < priority.Count; ++i) {
                targetPriorityMask[(int)priority[i]] = true;
                isCachePriorities = true;
            }
        }
       
        protected virtual ITargetBase ChooseTarget(IPlanetSector currentSector)
        {
            var targets = targetProvider.GetTargets();
            if(targets.Count == 0) return null;

            // havePriorities is true only when at least one offered target has a priority type.
            // Example: with priority [Unit] and targets [Building, Unit], the first pass keeps
            // only the unit; if it fails Filter, the retry below picks the building.
            havePriorities = isCachePriorities && targets.Any(t => targetPriorityMask[(int)t.TargetType]);

            var res = GetRez(targets, currentSector);
            if(havePriorities && res == null) {
                havePriorities = false;
                res = GetRez(targets, currentSector);
            }
            return res;
        }

        protected virtual ITargetBase GetRez(List<ITargetBase> targets, IPlanetSector currentSector)
        {
            float min = float.MaxValue;
            Vector3 towerPos = controller.GetPosition();
            ITargetBase targetChoose = null;
            for(int i = 0; i < targets.Count; ++i) {
                var target = targets[i];
                if(Filter(ref target, ref currentSector)) {
                    // Distances are rounded to two decimals and compared with a strict less-than,
                    // so near-equal targets tie and the earlier one in the list wins. For example,
                    // 10.004 and 10.001 both become 10.00.
                    float dist = (float)Math.Round(Vector3.Distance(target.VulnerabilityCenter, towerPos), 2);
                    if(dist < min) {
                        targetChoose = target;
                        min = dist;
                    }
                }
            }
            return targetChoose;
        }

        protected bool CheckPriorities(ref ITargetBase target)
        {
            // Without active priorities, every target type passes.
            if(havePriorities == false) return true;
            return targetPriorityMask[(int)target.TargetType];
        }

        protected virtual bool Filter(ref ITargetBase target, ref IPlanetSector currentSector)
        {
            // The null check comes first because CheckPriorities reads target.TargetType. Excluded
            // are the controller's own target base, targets marked unavailable, non-priority types
            // during a priority pass, and anything the provider rejects.
            return 
                target != null &&
                target != controller.GetTargetBase() &&
                !target.IsUnvailableForAttack &&
                CheckPriorities(ref target) && targetProvider.CheckTarget(target);
        }
    }
}
