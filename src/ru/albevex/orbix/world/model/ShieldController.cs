/*
 * Shows the planetary shield visual with a countdown label and keeps a purchase cooldown for each
 * shield type's shop card. InitFromStructure restores both from server data. TryBuyShild remembers
 * the chosen shield and runs ShieldBuyAction, and SendBuyShild sends the BuyShield message, shows
 * or extends the shield and locks that card. A card stays locked while its type id is a key in
 * cooldownShopItems, and each ending cooldown removes one finished entry.
 */
using System.Collections.Generic;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using Cmd = generated.com.albevex.orbix.messages.client.BuyShield;
using ShieldStruct = generated.com.albevex.orbix.messages.structures.Shield;

namespace ru.albevex.orbix.world.model
{
	public class ShieldController : MonoBehaviour, IShieldController
	{
		private GameObject view = null;
		private GameObject viewLbl = null;
		private ShieldData currentShild;
		
		[IoC.Inject]
		public IGamePrefabManager PrefabManager { private get; set; }
		
		[IoC.Inject]
		public IGameDataManager GameDataManager { private get; set; }
		
		[IoC.Inject]
		public IActionManager ActionManager { private get; set; }
		
		[IoC.Inject]
		public IConnection MainConnection { private get; set; }
		[IoC.Inject]
		public ICooldownManager CooldownManager { private get; set; }

		[IoC.Inject]
		public IGameManager GameManager { private get; set; }
		
		[IoC.Inject]
		public ISoundManager SoundManager { private get; set; }
		
		/// <summary>
		/// Card locks keyed by shield type id; Add throws if the type is already present.
		/// </summary>
		private Dictionary<int,ICooldownItem> cooldownShopItems = new Dictionary<int, ICooldownItem>();
		
		
		public ICooldownItem ActiveShieldCooldown
		{
			get; private set;
		}

		public bool IsViewShield
		{
			get; private set;
		}
		
		/// <summary>
		/// The first call builds the shield and its timer label and starts a cooldown that calls
		/// HideView. While the shield is up, a new call only extends that cooldown and restarts the
		/// label from the remaining whole seconds. isOnStart skips the activation sound.
		/// </summary>
		private void ShowView(int durationS,bool isOnStart = false)
		{
			if (!IsViewShield)
			{
				if (!isOnStart)
				{
					SoundManager.PlayOnce(SoundTrigger.Planetary_Shield_Activated, true);
				}
				
				view = (Instantiate(PrefabManager.GetOtherDecor(3)) as GameObject);
				view.transform.parent = transform;
				view.transform.localPosition = Vector3.zero;
				var timer = view.transform.Find("timerLbl");

				viewLbl = (Instantiate(PrefabManager.GetOtherDecor(4)) as GameObject);
				viewLbl.transform.parent = timer;
				viewLbl.transform.localPosition = Vector3.zero;
				viewLbl.transform.localScale = Vector3.one;
				
				ActiveShieldCooldown = CooldownManager.AddCooldown(durationS, null, HideView);
				TweenTime.Begin(viewLbl.gameObject, durationS, 0, durationS);
				IsViewShield = true;
				
			}
			else
			{
				ActiveShieldCooldown.AddDuration(durationS);
				var time = (int) ActiveShieldCooldown.GetTimeLeft();
				TweenTime.Begin(viewLbl.gameObject, time, 0, time);
			}
		}

		private void HideView()
		{
			
			viewLbl = null;
			// The label is parented under the view, so destroying the view removes the label too.
			Destroy(view);
			ActiveShieldCooldown = null;
			IsViewShield = false;
		}

		public void InitFromStructure(float timeLeft, ShieldStruct[] serverCooldowns)
		{
			MonoInjection.Inject(this);
			foreach (ShieldStruct s in serverCooldowns)
			{
				ShieldData shiledData = GameDataManager.GetShield(s.type);
				float cooldown = AlbevexHelper.GetSecondsFromTimeString(shiledData.CooldownPeriodD);

				// For example, an 86400 s cooldown whose finish lies 3600 s after login passes
				// 82800 as the last argument.
				float serverTimeLeft = cooldown - (s.cooldownFinishTime - GameManager.GetLoginTime());
				
				ICooldownItem coolItem = CooldownManager.AddCooldown(cooldown,null,OnEndCooldownShopCard,serverTimeLeft);
				cooldownShopItems.Add(s.type, coolItem);
				
			}

			if (timeLeft > 0)
			{
				ShowView((int)timeLeft,true);
			}
		}

		/// <summary>
		/// Removes the first finished entry and returns right away, which also stops the loop from
		/// iterating after the dictionary has changed.
		/// </summary>
		private void OnEndCooldownShopCard()
		{
			
			foreach (var item in cooldownShopItems)
			{
				if (item.Value.GetPCT() >= 1f)
				{
					cooldownShopItems.Remove(item.Key);
					
					return;
				}
			}
		}

		public int GetPriceBuyCurrentShild()
		{
			// Valid only after TryBuyShild has chosen a shield.
			return currentShild.PriceInGems;
		}
		
		public bool TryBuyShild(int shieldId)
		{
			if (!cooldownShopItems.ContainsKey(shieldId))
			{
				currentShild = GameDataManager.GetShield(shieldId);
				return ActionManager.RunAction<ShieldBuyAction>();
			}
			
			Debug.LogError("карточка с типом TypeID = " + shieldId + " заблокирована по кулдауну");
			
			return false;
		}

		public void SendBuyShild()
		{
			if (!cooldownShopItems.ContainsKey(currentShild.TypeID))
			{
				Cmd cmd = new Cmd()
				{
					type = (byte)currentShild.TypeID
				};
				MainConnection.SendMessage(cmd);
				// The safety period sets both the shield duration and the card lock.
				int length = AlbevexHelper.GetSecondsFromTimeString(currentShild.SafetyPeriodD);
				ShowView(length);
				
				ICooldownItem coolItem = CooldownManager.AddCooldown(length,null,OnEndCooldownShopCard);
				cooldownShopItems.Add(currentShild.TypeID, coolItem);
				
			}
			else
			{
				Debug.LogError("карточка с типом TypeID = " + currentShild.TypeID + " заблокирована по кулдауну");
			}
		}

		public bool IsLockShopCart(int id)
		{
			return cooldownShopItems.ContainsKey(id);
		}

		public ICooldownItem GetCooldownShopItem(int typeId)
		{
			// Throws for a type that isn't locked, so check IsLockShopCart first.
			return cooldownShopItems[typeId];
		}
	}

}
