/*
 * Turns clicks and long clicks from a SelectionAdapter into planet-sector selection, building
 * moves and underground-source clicks. Start wires the handlers and OnDestroy unwires them. Both
 * handlers bail out unless the tutorial allows default selection and the game is not in Attack. A
 * long click then selects only in Building mode. A click in Building or BuildingsMoving mode
 * selects the sector under the point, and in moving mode it first relocates the building there. A
 * click on a 3D underground source is then forwarded to that source.
 */
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace ru.albevex.orbix.world.selection
{
	public class PlanetSectorSelection : MonoBehaviour
	{
		[IoC.Inject] public IInputManager InputManager { private get; set; }
		[IoC.Inject] public BuildModeStateManager StateManager { private get; set; }
		[IoC.Inject] public ITutorialController TutorialController { private get; set; }
		[IoC.Inject] public IGameManager GameManager { private get; set; }
		[IoC.Inject] public SectorUIManager SectorUIManager { private get; set; }

		private SelectionAdapter adapter;
		private IUserPlanet planet;

		~PlanetSectorSelection()
		{
		}

		private void Start()
		{
			MonoInjection.Inject(this);
			// The planet is the BasePlanet on this same object.
			planet = GetComponent<BasePlanet>();
			adapter = InputManager.GetAdapter<SelectionAdapter>();
			adapter.OnClick += AdapterOnOnClick;
			adapter.OnLongClick += AdapterOnOnLongClick;
		}

		private void AdapterOnOnLongClick(Vector2 vector2)
		{
			if (!TutorialController.IsDefaultLogicPlanetSectorSelection())
				return;
			if (GameManager.GetCurrentState() == GameState.Attack)
				return;
			if (StateManager.GetState() != BuildModeState.Building)
				return;

			var sectorBySreenPos = GetSectorByScreenPos(vector2);
			// An already-selected sector is left alone, so repeated long clicks don't reselect it.
			if (sectorBySreenPos != null && !sectorBySreenPos.IsSelected)
			{
				planet.SetSelectedSector(sectorBySreenPos);
			}
		}

		private void OnDestroy()
		{
			adapter.OnClick -= AdapterOnOnClick;
			adapter.OnLongClick -= AdapterOnOnLongClick;
		}

		private void AdapterOnOnClick(Vector2 vector2)
		{
			if (!TutorialController.IsDefaultLogicPlanetSectorSelection())
				return;
			if (GameManager.GetCurrentState() == GameState.ClanWarsMap)
				return;
			if (GameManager.GetCurrentState() == GameState.Attack)
				return;
			if (StateManager.GetState() == BuildModeState.Building ||
			    StateManager.GetState() == BuildModeState.BuildingsMoving)
			{
				// Captured before any change; in moving mode it is the sector whose building gets
				// moved.
				var from = planet.SelectedSector;
				var sectorBySreenPos = GetSectorByScreenPos(vector2);
				if (StateManager.GetState() == BuildModeState.BuildingsMoving)
				{
					// The target must exist, must not be the Core, and must be ready for a new
					// building. Otherwise the click does nothing, with no selection and no
					// underground check.
					if (sectorBySreenPos == null || sectorBySreenPos is Core ||
					    !sectorBySreenPos.GetPlanetSector().IsReadyForNewBuilding())
					{
						return;
					}

					// An island target accepts only buildings whose id CanBePlacedOnIsland allows.
					if (sectorBySreenPos.GetSectorLayerType() == SectorLayerType.Island &&
					    !BuildingType.CanBePlacedOnIsland(from.GetPlanetSector().GetBuilding().GetId()))
					{
						return;
					}

					from.GetPlanetSector().MoveBuilding(sectorBySreenPos.GetPlanetSector());
				}
				// In Building mode this passes null when nothing was hit.
				planet.SetSelectedSector(sectorBySreenPos);
				// Only a real, non-prototype target, while the mode is still BuildingsMoving, ends
				// the move and shows the popup.
				if (sectorBySreenPos != null
				    && sectorBySreenPos.GetPlanetSector() != null
				    && !sectorBySreenPos.GetPlanetSector().IsPrototype
				    && (StateManager.GetState() == BuildModeState.BuildingsMoving))
				{
					SectorUIManager.FinishBuildingMove();
					MainMenuController.Instance.popupManager.Show();
				}
			}

			// Runs after the sector logic in any build mode, but not when an earlier check has
			// returned.
			var underGroundController = GetUndergroundSourceByScreenPos(vector2);
			if (underGroundController != null)
			{
				underGroundController.OnClick();
			}
		}

		public ISelectedObj GetSectorByScreenPos(Vector2 vector2)
		{
			var ray = Camera.main.ScreenToWorldPoint(vector2);
			var collider = Physics2D.OverlapPoint(ray,
				LayerMask.GetMask("Sectors", "Islands", "Core", "Buildings", "Sheep"));
			// When the collider found is on the Sheep layer the result is null, so that layer is
			// in the mask but never selected.
			if (collider != null && LayerMask.LayerToName(collider.gameObject.layer) != "Sheep")
			{
				return collider.GetComponentInParent<SelectedObj>();
			}
			return null;
		}

		public IUndergroundSource GetUndergroundSourceByScreenPos(Vector2 vector2)
		{
			var ray = Camera.main.ScreenPointToRay(vector2);
			var hits = Physics.RaycastAll(ray);
			foreach (var hit in hits)
			{
				if (hit.collider.gameObject != null)
				{
					var temp = hit.collider.gameObject.GetComponent<IUndergroundSource>();
					if (temp != null)
						return temp;
				}

				// The break means only the first entry of the hits array is checked.
				break;
			}

			return null;
		}
	}
}
