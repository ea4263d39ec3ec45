/*
 * Base for purchase actions. Subclasses implement DoAction and call shared checks that either pass
 * or show the matching dialog or message. CheckResources deducts the price on success. On a
 * shortfall it raises a resource offer whose accept callback can buy the missing amount with gems
 * and then call Continue to resume the action.
 */
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.gui;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.model.sectors;
using src.Interfaces;
using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public abstract class BaseAction : IAction
	{
		[Inject]
		public ISectorUIManager SectorUIManager { protected get; set; }

		[Inject]
		public IAttackManager AttackManager { get; set; }

		public abstract bool DoAction();

		[Inject]
		public IBuilderManager BuilderManager { protected get; set; }

		[Inject]
		public UserProfileManager UserProfileManager { protected get; set; }

		[Inject]
		public IGameDataManager GameDataManager { protected get; set; }

		[Inject]
		public IGameManager GameManager { protected get; set; }

		[Inject]
		public IProfiles Profiles { protected get; set; }

		[Inject]
		public IBattleDeckManager BattleDeckManager { protected get; set; }

		[Inject]
		public IShipsManager ShipsManager { protected get; set; }

		[Inject]
		public ICheckBuyManager CheckBuyManager { protected get; set; }

		[Inject]
		public IResourceHelper ResourceHelper { protected get; set; }

		protected MainMenuController mmController
		{
			get
			{
				return MainMenuController.Instance;
			}
		}

		protected RootContext rootContext
		{
			get {
				return RootModel.instance.rootContext;
			}
		}

		/// <summary>
		/// On failure, this raises the insufficient-builder event with the gem price of the sector
		/// the builder manager is working on.
		/// </summary>
		public bool CheckBuilder()
		{
			if (!CheckBuyManager.CheckBuilder())
			{
				SectorUIManager.OnUnsufficientBuilder.TryCall(SectorUIManager.GetGemBuildTimePrice(BuilderManager.Sector));
				return false;
			}
			return true;
		}

		/// <summary>
		/// On failure, the menu is returned to root before the dialog opens; gems are not deducted
		/// here.
		/// </summary>
		public bool CheckGem(int price)
		{
			if (!CheckBuyManager.CheckGem(price))
			{
				mmController.BackToRoot();
				mmController.ShowDialogUnsufficientGems(price);
				return false;
			}

			return true;
		}

		public bool CheckTHLevel()
		{
			if(!CheckBuyManager.CheckTHLevel())
			{
				string message = string.Format(Localization.Localize("UpgradeToLevelTownHall"), SectorUIManager.GetBuilding().GetNextTHLevelRequired());
                mmController.ShowMessageRed(message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// On success the price is removed from storage at once. Otherwise the shortfall is price
		/// times addCoef minus stored, floored at zero by ResourceMap.Max. For example, a price of
		/// 100 gold with 40 stored and addCoef 1 offers 60 gold at its gem price.
		/// </summary>
		public bool CheckResources(ResourceMap price, float addCoef = 1)
		{
			if (CheckBuyManager.CheckResources(price))
			{
				UserProfileManager.ChangeStored(-price);
				return true;
			}
			else
			{
				ResourceMap missingRes = ResourceMap.Max(ResourceMap.Zero, price * addCoef - UserProfileManager.GetStored());
				SectorUIManager.OnMakeResourceOffer.Invoke(missingRes, ResourceHelper.GetResourceGemPrice(missingRes), AcceptResourceOffer);
				return false;
			}
		}

		/// <summary>
		/// If buying the shortfall would push any resource past storage capacity, a message names
		/// the level-1 storage building for that resource and nothing is bought. Otherwise the gems
		/// are checked, the resources are bought, and Continue runs.
		/// </summary>
		protected void AcceptResourceOffer(ResourceMap missingRes)
		{
			if((missingRes + UserProfileManager.GetStored()).IsOneResourceBiggerThan(UserProfileManager.StorageCapacities))
			{
				ResourceType res = (missingRes + UserProfileManager.GetStored()).GetOneResourceBiggerThan(UserProfileManager.StorageCapacities);
				BuildingData data = GameDataManager.GetBuildingData<BuildingData>(res.StorageBuildingType.BuildingTypeId, 1);
				string name = Localization.Localize(data.NameKey);
				string message = string.Format(Localization.Localize("UpgradeStorageMessage"), name);
			    mmController.ShowMessageRed(message);

			}
			else
			{
				int price = ResourceHelper.GetResourceGemPrice(missingRes);
				bool buy = CheckGem(price);
				if (buy)
				{
					UserProfileManager.BuyResources(missingRes, price);
					Continue();
				}
			}
		}

		/// <summary>
		/// By default this resumes through SectorUIManager.ContinueAction; subclasses can override
		/// it to redo their own work.
		/// </summary>
		protected virtual void Continue()
		{
			SectorUIManager.ContinueAction();
		}
	}
}
