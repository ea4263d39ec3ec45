/*
 * Shows a used/capacity troop label over an army camp, on a ground or a sky table depending on the
 * sector's layer. Start injects dependencies, finds the camp in the parent sector, and subscribes
 * to the sector's swap events and the camp's move event. When the camp moves, the subscriptions
 * move to the new sector and the display is rebuilt. During a swap the label is blanked, and at
 * the end of the swap it is refilled if the camp is ready. OnDestroy removes all handlers that
 * were added.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using src.Interfaces;
using UnityEngine;

namespace ru.albevex.orbix.world.effects.NonBaseFX
{
	/// <summary>
	/// Счётчик войск в army camp
	/// </summary>
	public class ArmyCampCounter : MonoBehaviour
	{
		public GameObject groundTable;

		public GameObject skyTable;

		public UILabel groundLbl;

		public UILabel skyLbl;

		/// <summary>
		/// Chooses which label SetLabel writes; it is set only by Init.
		/// </summary>
		private bool isGround;

        public GameObject building;

	    private IPlanetSector sector;

        private IArmyCampBuilding armyCamp;

        [IoC.Inject]
        public ISectorUIManager SectorUIManager { private get; set; }
        
        [IoC.Inject]
        public IGameManager GameManager { private get; set; }
        
        void Start()
        {
            MonoInjection.Inject(this);

			sector = building.GetComponentInParent<PlanetSector>();

            // Without a sector or an army camp, no handlers are subscribed.
            if (sector == null)
            {
                return;
            }

            armyCamp = sector.GetBuilding() as IArmyCampBuilding;

            if (armyCamp == null)
            {
                return;
            }

			// Init runs after subscribing, with true for the Sector layer and false for any other
			// layer.
			sector.OnSectorSwapStart += OnSectorSwapStart;
            sector.OnSectorSwapEnd += OnSectorSwapEnd;

			Init(sector.GetSectorLayerType() == SectorLayerType.Sector);

            armyCamp.OnBuildingMoved += OnBuildingMoved;
        }

        void OnBuildingMoved(IPlanetSector newSector)
        {
            if(sector != null)
            {
                sector.OnSectorSwapStart -= OnSectorSwapStart;
                sector.OnSectorSwapEnd -= OnSectorSwapEnd;
            }

            sector = newSector;
            
            sector.OnSectorSwapStart += OnSectorSwapStart;
            sector.OnSectorSwapEnd += OnSectorSwapEnd;
            
            Init(sector.GetSectorLayerType() == SectorLayerType.Sector);
        }
        
		void OnSectorSwapEnd ()
		{
		    if (armyCamp.GetState() == BuildingState.Ready)
		    {
                SetUnitCount(armyCamp.GetUsedSpace(), armyCamp.GetTroopsCapacity());
		    }
		}
		
		void OnSectorSwapStart ()
		{
		    // Island-layer sectors keep their text during a swap.
		    if (sector.GetSectorLayerType() != SectorLayerType.Island)
		    {
		        SetLabel(string.Empty);
		    }
		}
        
		public void Init (bool isGround)
		{
			this.isGround = isGround;

			if(isGround)
			{
				groundTable.SetActive(true);
                skyTable.SetActive(false);
			}
			else
			{
				skyTable.SetActive(true);
                groundTable.SetActive(false);
			}

		    // Counts show only for a ready camp outside attack mode; otherwise both tables are
		    // hidden and the label is emptied.
		    if (
                armyCamp.GetState() == BuildingState.Ready
                && GameManager.GetCurrentState() != GameState.Attack
                )
            {
                SetUnitCount(armyCamp.GetUsedSpace(), armyCamp.GetTroopsCapacity());
            }
            else
            {
                skyTable.SetActive(false);
                groundTable.SetActive(false);
                SetLabel(string.Empty);
            }
        }

		public void SetUnitCount(int count, int max)
		{
			// E.g. count 12 and max 20 give "12 / 20".
			SetLabel(string.Format("{0} / {1}", count, max));
		}

	    void SetLabel(string str)
	    {
	        if (isGround)
	        {
	            groundLbl.text = str;
	        }
	        else
	        {
	            skyLbl.text = str;
	        }
	    }

        void OnDestroy ()
        {
            if(sector != null)
            {
                sector.OnSectorSwapStart -= OnSectorSwapStart;
                sector.OnSectorSwapEnd -= OnSectorSwapEnd;
            }

            if(armyCamp != null)
            {
                armyCamp.OnBuildingMoved -= OnBuildingMoved;
            }
        }
    }
}
