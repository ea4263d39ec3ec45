/*
 * Holds the top-clans reply: a service result, a list of clans, an int array of old places,
 * several int values and one flag, as public fields with plain getters and setters. The serializer
 * writes and reads these public fields in declaration order. ToString renders the arrays through
 * BinarySerializeUtils.arrayToString and the rest as JSON-style text, which the serializer logs
 * when deserialization fails.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	public class TopClansResponse : BasicCommand
	{
 		public short serviceResult;
  		/// <summary>
  		/// Sent as a 16-bit count followed by the elements. A null array is written as count 0 and
  		/// comes back as an empty array.
  		/// </summary>
  		public generated.com.albevex.clanserver.messages.structures.ClanTO[] clans;
  		/// <summary>
  		/// Sent as a 16-bit count followed by one int per entry. As with clans, null round-trips to
  		/// an empty array.
  		/// </summary>
  		public int[] oldPlaces;
  		public int rating;
  		public int oldPlace;
  		public int position;
  		public int startSeasonDate;
  		public int finishSeasonDate;
  		/// <summary>
  		/// Carried on the wire as one byte, 0xFF for true and 0x00 for false. On read, any nonzero
  		/// byte counts as true.
  		/// </summary>
  		public bool closedSeasonAwardPresent;

		public TopClansResponse()
		{
		}

		public short getServiceResult()
		{
			return serviceResult;
		}

		public void setServiceResult(short serviceResult)
		{
			this.serviceResult = serviceResult;
		}

		public generated.com.albevex.clanserver.messages.structures.ClanTO[] getClans()
		{
			return clans;
		}

		public void setClans(generated.com.albevex.clanserver.messages.structures.ClanTO[] clans)
		{
			this.clans = clans;
		}

		public int[] getOldPlaces()
		{
			return oldPlaces;
		}

		public void setOldPlaces(int[] oldPlaces)
		{
			this.oldPlaces = oldPlaces;
		}

		public int getRating()
		{
			return rating;
		}

		public void setRating(int rating)
		{
			this.rating = rating;
		}

		public int getOldPlace()
		{
			return oldPlace;
		}

		public void setOldPlace(int oldPlace)
		{
			this.oldPlace = oldPlace;
		}

		public int getPosition()
		{
			return position;
		}

		public void setPosition(int position)
		{
			this.position = position;
		}

		public int getStartSeasonDate()
		{
			return startSeasonDate;
		}

		public void setStartSeasonDate(int startSeasonDate)
		{
			this.startSeasonDate = startSeasonDate;
		}

		public int getFinishSeasonDate()
		{
			return finishSeasonDate;
		}

		public void setFinishSeasonDate(int finishSeasonDate)
		{
			this.finishSeasonDate = finishSeasonDate;
		}

		public bool isClosedSeasonAwardPresent()
		{
			return closedSeasonAwardPresent;
		}

		public void setClosedSeasonAwardPresent(bool closedSeasonAwardPresent)
		{
			this.closedSeasonAwardPresent = closedSeasonAwardPresent;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"TopClansResponse\"" + ", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + ", \"clans\": " + BinarySerializeUtils.arrayToString(clans) + ", \"oldPlaces\": " + BinarySerializeUtils.arrayToString(oldPlaces) + ", \"rating\": " + rating + ", \"oldPlace\": " + oldPlace + ", \"position\": " + position + ", \"startSeasonDate\": " + BinarySerializeUtils.toString(startSeasonDate) + ", \"finishSeasonDate\": " + BinarySerializeUtils.toString(finishSeasonDate) + ", \"closedSeasonAwardPresent\": " + closedSeasonAwardPresent + "}";
		}
	}

}
