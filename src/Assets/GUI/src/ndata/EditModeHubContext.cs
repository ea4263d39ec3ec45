/*
 * Edits the list of units stored in the unit hub building on the currently selected sector. Load
 * reads the hub's per-id counts into Units one id at a time through AddUnit. AddingUnit merges
 * CurrentUnit into a collection and lengthens the profile's level array when needed for its id.
 * SaveUnits writes Units back to the hub as a flat id list. CurrentUnit is the editable entry; it
 * is replaced with a fresh object after each add so later edits never change an entry already in
 * Units.
 */
using System;
using System.Collections.Generic;
using Assets.src.ru.albevex.orbix.world.model.buildings;
using EZData;
using IoC;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.unils.extensions;
using src.Interfaces;
using UnityEngine;
using Assets.GUI.src;

namespace Assets.GUI.src.ndata
{
    public class EditModeHubContext : Context
    {
        readonly Collection<EditModUnitContext> _privateUnits = new Collection<EditModUnitContext>(false);

        public readonly VariableContext<EditModUnitContext> CurrentUnitEzVariableContext =
            new VariableContext<EditModUnitContext>(null);

        [Inject]
        public IGameDataManager GameDataManager { private get; set; }

        [Inject]
        public IProfiles Profiles { private get; set; }

        [Inject]
        public INdataContextFactory NdataContextFactory { protected get; set; }

        /// <summary>
        /// Two sector managers are injected. RemoveBuilding uses this interface one, while
        /// SaveUnits and Load use the concrete SectorUIManager below.
        /// </summary>
        [Inject]
        public ISectorUIManager SectorUiManager { protected get; set; }

        [Inject]
        public SectorUIManager SectorUIManager { protected get; set; }

        public Collection<EditModUnitContext> Units
        {
            get { return _privateUnits; }
        }

        public EditModUnitContext CurrentUnit
        {
            get { return CurrentUnitEzVariableContext.Value; }
            set { CurrentUnitEzVariableContext.Value = value; }
        }

        private bool isLoad;

        /// <summary>
        /// Builds a new CurrentUnit with count 1, id 0 and level 1 before any load, so the edit
        /// fields start from those defaults.
        /// </summary>
        public void Init()
        {
            CurrentUnit = NdataContextFactory.Build(() => new EditModUnitContext());

            CurrentUnit.Count = 1;
            CurrentUnit.Id = 0;
            CurrentUnit.Level = 1;
	
            if (!isLoad)
            {
                Load();
            }
        }

        /// <summary>
        /// Saves to the hub only when AddingUnit accepted the unit. Otherwise a localized error
        /// message is shown and nothing is written.
        /// </summary>
        public void AddUnit()
        {
            bool result = AddingUnit(Units);
            if (result)
                SaveUnits();
            else
                MainMenuController.Instance.ShowMessageRed(Localization.Get("Error", true));
        }

        /// <summary>
        /// Returns false and changes nothing when CurrentUnit fails IsValidLevelAndId.
        /// </summary>
        public bool AddingUnit(Collection<EditModUnitContext> units)
        {
            if (CurrentUnit.IsValidLevelAndId())
            {
                // Example: with id 5 and a profile level array of length 3, the new array has
                // length 6. Entries 0 to 2 are kept and entries 3 to 5 are set to level 1.
                if (CurrentUnit.Id >= Profiles.CurrentProfile.UnitLevels.Length)
                {
                    // allocate more memory and copy data
                    byte[] levels = new byte[CurrentUnit.Id + 1];
                    for (int i = 0; i < Profiles.CurrentProfile.UnitLevels.Length; i++)
                    {
                        levels[i] = (byte)Profiles.CurrentProfile.UnitLevels[i];
                    }

                    for (int i = Profiles.CurrentProfile.UnitLevels.Length; i < levels.Length; i++)
                    {
                        levels[i] = 1;
                    }

                    Profiles.CurrentProfile.SetUnitLevels(levels);
                }

                // The chosen level is written into the profile only when the collection already
                // has entries. With an empty collection the profile keeps its existing level for
                // that id.
                if (units.Count > 0)
                {
                    int[] unitLevels = Profiles.CurrentProfile.UnitLevels;
                    unitLevels[CurrentUnit.Id] = CurrentUnit.Level;
                    Profiles.CurrentProfile.SetUnitLevels(unitLevels);
                }

                bool alreadyHaveUnit = false;
                EditModUnitContext cachedUnit = null;
                // Looks for an entry with the same id. A match takes the profile's level and adds
                // CurrentUnit.Count, which may be negative. Example: an entry count of 3 plus a
                // current count of -3 gives 0.
                for (int i = 0; i < units.Count; i++)
                {
                    cachedUnit = units.GetItem(i);
                    if (cachedUnit.Id == CurrentUnit.Id)
                    {
                        cachedUnit.Level = Profiles.CurrentProfile.UnitLevels[CurrentUnit.Id];
                        cachedUnit.Count += CurrentUnit.Count;
                        alreadyHaveUnit = true;
                        break;
                    }
                }

                // A new id is added only with a positive count. CurrentUnit itself goes into the
                // collection, which is why it is replaced further down.
                if (!alreadyHaveUnit && CurrentUnit.Count > 0)
                {
                    units.Add(CurrentUnit);
                }

                // An entry is removed only when a negative count brought it to exactly 0.
                if (alreadyHaveUnit && CurrentUnit.Count < 0 && cachedUnit != null && cachedUnit.Count == 0)
                {
                    units.Remove(cachedUnit);
                }

                // The replacement keeps the same count and id and takes the level now stored in
                // the profile, so the edit fields show what was saved.
                var newCurrentUnit = NdataContextFactory.Build(() => new EditModUnitContext());
                newCurrentUnit.Count = CurrentUnit.Count;
                newCurrentUnit.Id = CurrentUnit.Id;
                newCurrentUnit.Level = Profiles.CurrentProfile.UnitLevels[CurrentUnit.Id];

                CurrentUnit = newCurrentUnit;

                return true;
            }

            return false;
        }

        public global::ru.albevex.orbix.external.models.UnitData GetUnitData(int unitId, int unitLevel)
        {
	        return GameDataManager.GetUnit( unitId, unitLevel );
        }

        /// <summary>
        /// Clears and then saves, so the hub is left with an empty unit list.
        /// </summary>
        public void ClearUnits()
        {
            Units.Clear();
            SaveUnits();
        }

        public void SaveUnits()
        {
            // Writes nothing when the selected sector's building is not a UnitHubBuilding.
            UnitHubBuilding unitHub = SectorUIManager.GetSelectedSector().GetBuilding() as UnitHubBuilding;
            if (unitHub != null)
            {
                unitHub.Units = GetIdList();
            }
        }

        public void Load()
        {
            if (CurrentUnit == null)
            {
                CurrentUnit = NdataContextFactory.Build(() => new EditModUnitContext());
            }

            // Units is rebuilt from the hub on every load, so entries not yet saved to the hub are
            // dropped.
            Units.Clear();

            UnitHubBuilding unitHub = SectorUIManager.GetSelectedSector().GetBuilding() as UnitHubBuilding;
            if (unitHub != null)
            {
                // Each position in this list is used as a unit id and its value as that unit's
                // count. Positions holding 0 or less are skipped.
                List<int> lUnits = unitHub.GetOrderedUnits();
                if (lUnits != null)
                {
                    for (int i = 0; i < lUnits.Count; i++)
                    {
                        if (lUnits[i] > 0)
                        {
                            CurrentUnit.Id = i;
                            CurrentUnit.Count = lUnits[i];
                            // This indexes the profile's level array by hub position. Positions
                            // past its end use level 1, the same default AddingUnit gives them.
                            CurrentUnit.Level = i < Profiles.CurrentProfile.UnitLevels.Length
                                ? Profiles.CurrentProfile.UnitLevels[i]
                                : 1;
                            // AddUnit saves after each accepted entry, so the hub is written again
                            // as the list is rebuilt.
                            AddUnit();
                        }
                    }
                }
            }

            // Once loading is done, resets the edit fields to the same defaults as Init.
            CurrentUnit.Count = 1;
            CurrentUnit.Id = 0;
            CurrentUnit.Level = 1;
        }

        /// <summary>
        /// Flattens Units into one id per unit. Example: id 2 with count 3 and id 5 with count 1
        /// give [2, 2, 2, 5].
        /// </summary>
        private List<int> GetIdList()
        {
            List<int> resultList = new List<int>();

            for (int i = 0; i < Units.Count; i++)
            {
                for (int j = 0; j < Units.GetItem(i).Count; j++)
                {
                    resultList.Add(Units.GetItem(i).Id);
                }
            }

			return resultList;

        }

	    public void RemoveBuilding()
	    {
		    IBuilding currentSector = SectorUiManager.GetBuilding();
			// Nothing is removed when the sector has no building, or for the clan castle and town
			// hall building types.
			if (currentSector != null && !(currentSector is ClanCastleBuillding) && !(currentSector is TownhallBuilding))
			{
				SectorUiManager.GetSelectedSector().RemoveBuildingForEditMode();

				// After removal, clears the player's resource view and resets the profile's
				// resources, then the menu goes back one step.
				this.GetRootContext().Player.viewModel.ClearResource();
				Profiles.UserProfile.GetProfileManager().ResetResourcs();

				MainMenuController.Instance.Back();
			}
		}
    }
}
