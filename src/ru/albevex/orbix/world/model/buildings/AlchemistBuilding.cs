/*
 * Alchemist building that can show a card tooltip over itself; clicking the tooltip selects the
 * building's sector and opens the battle cards window. Only one tooltip exists at a time, tracked
 * in currentTooltip, and it is removed when the terrain of this building's own sector is selected.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;
using IoC;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.BuildingHints;
using src.PlanetTooltips;
using ru.albevex.orbix.unils.extensions;
using src.Interfaces;

namespace ru.albevex.orbix.world.model.buildings
{
	public class AlchemistBuilding : Building, IAlchemistBuilding
	{
		[Inject]
		public ISectorUIManager SectorUiManager { private get; set; }

		[Inject]
		public IUserProfileManager UserProfileManager { private get; set; }

		[Inject]
		public IContainer Container { protected get; set; }

		ProductionTooltipInformer currentTooltip;

		public SpellData CurrentSpelleItem{ get; private set; }

		protected MainMenuController mmController
		{
			get{ return MainMenuController.Instance; }
		}

		private bool DoNotShowToolTip;

		protected override void Start()
		{
			base.Start();
			// Subscribes to terrain selection; the matching unsubscribe is in OnDestroy.
			SectorUiManager.OnTerrainSelected += OnTerrainSelected;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Unsubscribes only when the manager was set, so destroying a building whose manager
			// is null does not throw here.
			if (SectorUiManager != null)
			{
				SectorUiManager.OnTerrainSelected -= OnTerrainSelected;
			}
		}

		private void OnTerrainSelected()
		{
			if (SectorUiManager.GetSelectedSector() == this.ParentSector && currentTooltip != null)
			{
				DestroyTooltip();
			}


		}


		public void ShowCardTooltip()
		{
			// Shown only outside edit mode, when no tooltip is already up and the building is
			// Ready. The informer is cast with as, so currentTooltip stays null if the hint is of
			// another type.
			if (!ru.albevex.orbix.settings.Settings.IS_EDIT_MODE && currentTooltip == null && state == BuildingState.Ready)
			{
				currentTooltip = HintsController.Start(new ProductionTooltipItem
															   {
																   IsFull = false,
																   Sprite = "icon_card",
																   Resource = null,
																   OnClick = OnTooltipClick
															   }, gameObject) as ProductionTooltipInformer;
			}
		}

		public void HideToolip()
		{
			if (currentTooltip != null)
			{
				DestroyTooltip();
			}			
		}

		public void OnTooltipClick()
		{
			// The tooltip is removed and the sector selected before the state change, so the
			// selection is in place when the window switches.
			HideToolip();
			GetSector().Planet.SetSelectedSector(GetSector());
			mmController.ChangeState(MainMenuState.WindowBattleCards, loadBg : true);
		}


		private void DestroyTooltip()
		{
			HintsController.DestroyInformer(gameObject);
			currentTooltip = null;
		}

	}
}
