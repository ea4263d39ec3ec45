/*
 * Answers whether a purchase is possible by checking several things. It compares prices with
 * stored resources, gems and card counts from the profile and battle deck, and also checks the
 * builder's busy state and the town hall level.
 */
using src.Interfaces;

namespace ru.albevex.orbix.world.managers
{
    public class CheckBuyManager : ICheckBuyManager
    {
        [IoC.Inject]
        public UserProfileManager UserProfileManager { protected get; set; }

        [IoC.Inject]
        public ISectorUIManager SectorUIManager { protected get; set; }

        [IoC.Inject]
        public IBattleDeckManager BattleDeckManager { protected get; set; }

        [IoC.Inject]
        public IBuilderManager BuilderManager { protected get; set; }

        public bool CheckResources(common.ResourceMap price)
        {
            if (UserProfileManager.GetStored() >= price)
                return true;
            return false;
        }

        public bool CheckGem(int price)
        {
            if (price <= UserProfileManager.GetGems())
                return true;
            return false;
        }

        public bool CheckBuilder()
        {
            // True only while the builder is not occupied.
            return !BuilderManager.IsBusy;
        }

        public bool CheckTHLevel()
        {
            // Compares the town hall level with the level that the building returned by
            // SectorUIManager needs for its next level. If GetBuilding returns null, this throws
            // NullReferenceException.
            return UserProfileManager.Townhall.GetLevel() >= SectorUIManager.GetBuilding().GetNextTHLevelRequired();
        }

        public bool CheckWeaponCard(int id, int price)
        {
            return BattleDeckManager.GetWeaponCardCount(id) >= price;
        }

        public bool CheckIslandCard(int price)
        {
            return BattleDeckManager.GetIslandCardCount() >= price;
        }

        public bool CheckSpellCard(int id, int price)
        {
            return BattleDeckManager.GetSpellCardCount(id) >= price;
        }

        public bool CheckUnitCard(int id, int price)
        {
            return BattleDeckManager.GetUnitCardCount(id) >= price;
        }
    }
}
