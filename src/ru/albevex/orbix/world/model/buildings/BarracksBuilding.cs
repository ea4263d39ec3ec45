/*
 * Barracks building that shows a card tooltip when Ready and outside edit mode. Clicking the
 * tooltip selects its sector and switches the main menu to the battle cards window with the
 * background loaded. One tooltip at a time is tracked in currentTooltip.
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
	public class BarracksBuilding : Building, IBarracksBuilding
	{
		[Inject]
		public ISectorUIManager SectorUiManager { private get; set; }

		[Inject]
		public IUserProfileManager UserProfileManager { private get; set; }

		[Inject]
		public IContainer Container { protected get; set; }

		ProductionTooltipInformer currentTooltip;

		protected MainMenuController mmController
		{
			get{ return MainMenuController.Instance; }
		}

		protected override void Start()
		{
			base.Start();
			SectorUiManager.OnTerrainSelected += OnTerrainSelected;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			SectorUiManager.OnTerrainSelected -= OnTerrainSelected;
		}


		private void OnTerrainSelected()
		{
			// Selecting terrain in this building's own sector removes the tooltip.
			if (SectorUiManager.GetSelectedSector() == this.ParentSector && currentTooltip != null)
			{
				DestroyTooltip();
			}


		}

		public void ShowCardTooltip()
		{
			// All three conditions must hold; a second call while a tooltip exists does nothing.
			if (!ru.albevex.orbix.settings.Settings.IS_EDIT_MODE && currentTooltip == null && state == BuildingState.Ready)
			{
				ProductionTooltipItem p = new ProductionTooltipItem();
				p.IsFull = false;
				p.Sprite = "icon_card";
				p.Resource = null;
				p.OnClick = OnTooltipClick; 

				currentTooltip = HintsController.Start(p, gameObject) as ProductionTooltipInformer;

			}
		}

		public void HideToolip()
		{
			if (currentTooltip != null)
			{
				DestroyTooltip();
			}			
		}

		/// <summary>
		/// Hides first so the tooltip does not remain once the window opens.
		/// </summary>
		public void OnTooltipClick()
		{
			HideToolip();

			GetSector().Planet.SetSelectedSector(GetSector());

			mmController.ChangeState(MainMenuState.WindowBattleCards, loadBg : true);


		}


		/// <summary>
		/// currentTooltip is cleared after the informer is destroyed so ShowCardTooltip can create
		/// a new one.
		/// </summary>
		private void DestroyTooltip()
		{
			HintsController.DestroyInformer(gameObject);
			currentTooltip = null;
		}


	}
}
