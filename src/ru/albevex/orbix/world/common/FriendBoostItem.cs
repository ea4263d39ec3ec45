/*
 * Plain data record: boost operation, layer and sector ids, boosted seconds.
 */
namespace ru.albevex.orbix.world.common
{
    public class FriendBoostItem
    {
        public FriendBoostTypeEnum operation;
        public byte layer;
        public byte sectorId;
        public int secondsBoosted;
    }
}
