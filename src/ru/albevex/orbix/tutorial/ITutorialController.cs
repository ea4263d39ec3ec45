/*
 * The game calls into the tutorial through event hooks for building upgrades, creation, training
 * queue changes, shop opening, card use and popup buttons. The IsDefaultLogic* queries return
 * bools for shop-button clicks and sector selection. TryNextStep and NextStep move between steps,
 * GetCurrentState returns a BaseTutorialStep, and VersionTutorial returns an int.
 */
using System;
using System.Collections.Generic;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.tutorial{
	public interface ITutorialController {
		int VersionTutorial ();
		void Init ();
		List<Type> GetAvailablePopUpBtns ();
		void OnAddPopUpBtn (src.PopupSrc.PopupButtonBase btn);
		bool IsActive { get; }
		Action OnSkipStep { get; set; }
		void OnBuildingUpgradeStart(BuildingType type);
		void OnBuildingPlayAttackTownHall ();
		void OnTryUseCard ();
		void OnBuildingUpgradeEnd(BuildingType type);
		void OnBuildingCreateEnd(BuildingType type);
		void OnChangeTrainingQueue(IArmyCampBuilding building);
		bool IsDefaultLogicShopBtnClick(ProductData Data);
		bool IsDefaultLogicPlanetSectorSelection();
		void OnPopupButtonCancelNewBuilding();
		void OnPopupButtonConfirmNewBuilding();
		void TryNextStep();
		void NextStep();
		void OnChangeAttackUnitCount (int unitCount);
		void OnOpenShop(ShopPageContext page);
		bool IsShowArrowInDeckSetting();
		ShopContext.ProductType GetShopPageType();
		BaseTutorialStep GetCurrentState();
	}
}
