/*
 * Armory building with the same one-at-a-time card tooltip as the other card buildings. Clicking
 * the tooltip selects the sector, opens the battle cards window and then sets that window's
 * ShowDefense to true. The terrain-selection subscription made in Start is removed in OnDestroy.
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
	public class ArmoryBuilding : Building, IArmoryBuilding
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


		private void OnTerrainSelected(){
			// Drops the tooltip when this building's own sector is selected while a tooltip is
			// showing.
			if(SectorUiManager.GetSelectedSector() == this.ParentSector && currentTooltip != null){
				HideToolip ();
			}
		}


		public void ShowCardTooltip()
		{
			// Requires non-edit mode, no current tooltip and Ready state; otherwise the call does
			// nothing.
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
				HintsController.DestroyInformer(gameObject);
				currentTooltip = null;
			}
		}

		public void OnTooltipClick()
		{
			HideToolip();

			GetSector().Planet.SetSelectedSector(GetSector());

			mmController.ChangeState(MainMenuState.WindowBattleCards, loadBg : true);


			// ShowDefense is assigned false and then true, so on every click it passes through
			// false and ends true after the window state change.
			this.GetRootContext().WindowBattleCards.ShowDefense = false;
			this.GetRootContext().WindowBattleCards.ShowDefense = true;
		}



	}
}
