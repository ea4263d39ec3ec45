/*
 * Alternative purchase checker that approves every resource, gem, builder and card check
 * unconditionally. Only the town hall level requirement is kept, so that level is the sole limit
 * on purchases through this checker.
 */
using src.Interfaces;

namespace ru.albevex.orbix.world.managers
{
    public class EditModCheckBuyManager : ICheckBuyManager
    {
        [IoC.Inject]
        public UserProfileManager UserProfileManager { protected get; set; }

        [IoC.Inject]
        public ISectorUIManager SectorUIManager { protected get; set; }

        public bool CheckResources(common.ResourceMap price)
        {
            return true;
        }

        public bool CheckGem(int price)
        {
            return true;
        }

        public bool CheckBuilder()
        {
            return true;
        }

        public bool CheckTHLevel()
        {
            // Same test as CheckBuyManager.CheckTHLevel, and it also throws if
            // SectorUIManager.GetBuilding returns null.
            return UserProfileManager.Townhall.GetLevel() >= SectorUIManager.GetBuilding().GetNextTHLevelRequired();
        }

        public bool CheckWeaponCard(int id, int price)
        {
            return true;
        }

        public bool CheckIslandCard(int price)
        {
            return true;
        }

        public bool CheckSpellCard(int id, int price)
        {
            return true;
        }

        public bool CheckUnitCard(int id, int price)
        {
            return true;
        }
    }
}
