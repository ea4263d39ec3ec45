/*
 * Holds a chest's contents as public fields with get/set pairs: three leading ints, four int
 * arrays for resources and for unit, spell and weapon cards, then islandsCards and gems as plain
 * ints. The arrays are stored by reference, so the getters and setters share the caller's array
 * rather than copying it. ChestBinarySerializer writes each array with a 16-bit count. ToString
 * renders the arrays through BinarySerializeUtils.arrayToString inside JSON-shaped text, which the
 * serializer logs on a failed read.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class Chest : BasicStructure
	{
		public  int chestTypeId;
		public  int townhallLevel;
		public  int openFinishTime;
		/// <summary>
		/// A chest built by ChestBinarySerializer.deserializeStructure has empty rather than null
		/// arrays, because every count read is turned into a new array.
		/// </summary>
		public  int[] resources;
		public  int[] unitCards;
		public  int[] spellCards;
		public  int[] weaponCards;
		/// <summary>
		/// Unlike the card fields above, islandsCards is a single int, not an array.
		/// </summary>
		public  int islandsCards;
		public  int gems;

		public int getChestTypeId()
		{
			return this.chestTypeId;
		}

		public void  setChestTypeId(int chestTypeId)
		{
			this.chestTypeId = chestTypeId;
		}

		public int getTownhallLevel()
		{
			return this.townhallLevel;
		}

		public void  setTownhallLevel(int townhallLevel)
		{
			this.townhallLevel = townhallLevel;
		}

		public int getOpenFinishTime()
		{
			return this.openFinishTime;
		}

		public void  setOpenFinishTime(int openFinishTime)
		{
			this.openFinishTime = openFinishTime;
		}

		public int[] getResources()
		{
			return this.resources;
		}

		public void  setResources(int[] resources)
		{
			this.resources = resources;
		}

		public int[] getUnitCards()
		{
			return this.unitCards;
		}

		public void  setUnitCards(int[] unitCards)
		{
			this.unitCards = unitCards;
		}

		public int[] getSpellCards()
		{
			return this.spellCards;
		}

		public void  setSpellCards(int[] spellCards)
		{
			this.spellCards = spellCards;
		}

		public int[] getWeaponCards()
		{
			return this.weaponCards;
		}

		public void  setWeaponCards(int[] weaponCards)
		{
			this.weaponCards = weaponCards;
		}

		public int getIslandsCards()
		{
			return this.islandsCards;
		}

		public void  setIslandsCards(int islandsCards)
		{
			this.islandsCards = islandsCards;
		}

		public int getGems()
		{
			return this.gems;
		}

		public void  setGems(int gems)
		{
			this.gems = gems;
		}

        public override string ToString()
        {
            return "{\"chestTypeId\": " + this.chestTypeId + ", \"townhallLevel\": " + this.townhallLevel + ", \"openFinishTime\": " + this.openFinishTime + ", \"resources\": " + BinarySerializeUtils.arrayToString(this.resources) + ", \"unitCards\": " + BinarySerializeUtils.arrayToString(this.unitCards) + ", \"spellCards\": " + BinarySerializeUtils.arrayToString(this.spellCards) + ", \"weaponCards\": " + BinarySerializeUtils.arrayToString(this.weaponCards) + ", \"islandsCards\": " + this.islandsCards + ", \"gems\": " + this.gems + "}";
        }
	}
}
