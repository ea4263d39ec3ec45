/*
 * Holds a player's int profileId, level and rating as public fields with getter/setter pairs.
 * ToString prints them as the JSON-like text that PlayerBinarySerializer logs when a read fails.
 */
namespace generated.com.albevex.orbix.model
{
	using Albevex.Serialization;


	public class Player : BasicStructure
	{
		public int profileId;
		public int level;
		public int rating;

		public Player()
		{
		}


		public int getProfileId()
		{
			return profileId;
		}

		public void setProfileId(int profileId)
		{
			this.profileId = profileId;
		}

		public int getLevel()
		{
			return level;
		}

		public void setLevel(int level)
		{
			this.level = level;
		}

		public int getRating()
		{
			return rating;
		}

		public void setRating(int rating)
		{
			this.rating = rating;
		}


		override public string ToString()
		{
			return "{\"profileId\": " + profileId + ", \"level\": " + level + ", \"rating\": " + rating + "}";
		}
	}
}
