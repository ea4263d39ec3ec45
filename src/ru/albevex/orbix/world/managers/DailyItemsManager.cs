/*
 * Builds three daily offers when the server's EnterAccount message arrives: resources for gold, a
 * common card and a rare card. OnInject registers the listener, and Init looks up price data for
 * the town hall level that the message supplies. Init then fills the three DailyItem properties,
 * which stay null until that message has been handled.
 */
using System;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.data;

namespace ru.albevex.orbix.world.managers
{
    public class DailyItemsManager : IDailyItemsManager, IoC.IInitialize
    {
        public int ThLvl;

        [IoC.Inject]
        public IConnection MainConnection { private get; set; }

        [IoC.Inject]
        public IGameDataManager GameDataManager { private get; set; }

        [IoC.Inject]
        public IGameManager GameManager { private get; set; }

        public DailyItem GoldForRec { get; set; }
        public DailyItem CommonCardForGold { get; set; }
        public DailyItem RareCardForGold { get; set; }

        public void OnInject()
        {
            MainConnection.AddListener(typeof(EnterAccount), Init);
        }

        private void Init(Albevex.Serialization.BasicCommand structure)
        {
            // The as-cast yields null for any other command type, so those commands are ignored.
            var enter = structure as EnterAccount;
            if (enter != null)
            {
                PriceToGoldData priceToGoldData = GameDataManager.GetPriceToGoldData(enter.dailyItems.getUpdateTownhallLevel());
                int price = 0;
                int count = 0;
                // Picks the price and count for the offered resource. A resource type not listed
                // here leaves both at zero.
                switch (enter.dailyItems.resource)
                {
                    case ResourceType.FISH:
                        price = priceToGoldData.FishPrice;
                        count = priceToGoldData.FishCount;
                        break;
                    case ResourceType.WHEAT:
                        price = priceToGoldData.BreadPrice;
                        count = priceToGoldData.BreadCount;
                        break;
                    case ResourceType.MEAT:
                        price = priceToGoldData.MeatPrice;
                        count = priceToGoldData.MeatCount;
                        break;
                    case ResourceType.WOOD:
                        price = priceToGoldData.WoodPrice;
                        count = priceToGoldData.WoodCount;
                        break;
                    case ResourceType.STONE:
                        price = priceToGoldData.StonePrice;
                        count = priceToGoldData.StoneCount;
                        break;
                    case ResourceType.IRON:
                        price = priceToGoldData.IronPrice;
                        count = priceToGoldData.IronCount;
                        break;
                }
                // Id holds the resource type itself, and BuyCount comes straight from the server
                // message.
                GoldForRec = new DailyItem { Id = enter.dailyItems.resource, Count = count, BuyCount = enter.dailyItems.resourceBuyCount , Type=DailyItemType.Rec, Price = price };
                // The card code is split arithmetically: Id keeps the last two decimal digits, and
                // the code divided by 10000 chooses the type, with 2 giving Spell and anything
                // else Unit. For example, 20305 gives Id 5, and since 20305 / 10000 is 2, the type
                // is Spell.
                CommonCardForGold = new DailyItem { Id = enter.dailyItems.commonCard % 100, Count = priceToGoldData.CommonCardCount, BuyCount = enter.dailyItems.commonCardBuyCount, Type = (enter.dailyItems.commonCard / 10000) == 2 ? DailyItemType.Spell : DailyItemType.Unit , Price = priceToGoldData.CommonCardPrice };
                RareCardForGold = new DailyItem { Id = enter.dailyItems.rareCard % 100, Count = priceToGoldData.RareCardCount, BuyCount = enter.dailyItems.rareCardBuyCount, Type = (enter.dailyItems.rareCard / 10000) == 2 ? DailyItemType.Spell : DailyItemType.Unit, Price = priceToGoldData.RareCardPrice };
            }
        }
    }
}
