/*
 * Keeps the daily item state as plain data: an 8-byte updateTime, an updateTownhallLevel, and
 * three item slots (resource, commonCard, rareCard), each paired with a buy count. Every field is
 * public and also has a getter and setter; nothing here checks or links the values.
 */
namespace generated.com.albevex.orbix.model
{
	using Albevex.Serialization;


	public class DailyItemsStructure : BasicStructure
	{
		/// <summary>
		/// The only long field. ToString passes it through BinarySerializeUtils.toString, while the
		/// int fields are concatenated directly.
		/// </summary>
		public long updateTime;
		public int updateTownhallLevel;
		public int resource;
		/// <summary>
		/// Each buy count sits right after the slot it names, and the serializer keeps that pairing
		/// in its byte order.
		/// </summary>
		public int resourceBuyCount;
		public int commonCard;
		public int commonCardBuyCount;
		public int rareCard;
		public int rareCardBuyCount;

		public DailyItemsStructure()
		{
		}


		public long getUpdateTime()
		{
			return updateTime;
		}

		public void setUpdateTime(long updateTime)
		{
			this.updateTime = updateTime;
		}

		public int getUpdateTownhallLevel()
		{
			return updateTownhallLevel;
		}

		public void setUpdateTownhallLevel(int updateTownhallLevel)
		{
			this.updateTownhallLevel = updateTownhallLevel;
		}

		public int getResource()
		{
			return resource;
		}

		public void setResource(int resource)
		{
			this.resource = resource;
		}

		public int getResourceBuyCount()
		{
			return resourceBuyCount;
		}

		public void setResourceBuyCount(int resourceBuyCount)
		{
			this.resourceBuyCount = resourceBuyCount;
		}

		public int getCommonCard()
		{
			return commonCard;
		}

		public void setCommonCard(int commonCard)
		{
			this.commonCard = commonCard;
		}

		public int getCommonCardBuyCount()
		{
			return commonCardBuyCount;
		}

		public void setCommonCardBuyCount(int commonCardBuyCount)
		{
			this.commonCardBuyCount = commonCardBuyCount;
		}

		public int getRareCard()
		{
			return rareCard;
		}

		public void setRareCard(int rareCard)
		{
			this.rareCard = rareCard;
		}

		public int getRareCardBuyCount()
		{
			return rareCardBuyCount;
		}

		public void setRareCardBuyCount(int rareCardBuyCount)
		{
			this.rareCardBuyCount = rareCardBuyCount;
		}


		/// <summary>
		/// Renders all eight fields as a JSON-like text, in the same order the serializer writes
		/// them, for the deserializer's error log.
		/// </summary>
		override public string ToString()
		{
			return "{\"updateTime\": " + BinarySerializeUtils.toString(updateTime) + ", \"updateTownhallLevel\": " + updateTownhallLevel + ", \"resource\": " + resource + ", \"resourceBuyCount\": " + resourceBuyCount + ", \"commonCard\": " + commonCard + ", \"commonCardBuyCount\": " + commonCardBuyCount + ", \"rareCard\": " + rareCard + ", \"rareCardBuyCount\": " + rareCardBuyCount + "}";
		}
	}
}
