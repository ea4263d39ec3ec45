/*
 * Holds one player profile as plain public fields with matching get/set pairs, plus a ToString
 * that renders every field as JSON-style text. The class has no logic, so any rule on the values,
 * such as non-negative counts or agreement between fields, must be kept by the code that fills it.
 * The fields and the accessors reach the same storage, so callers may use either. Nested values
 * (the link array, planet and clan member) are held by reference, and setters store whatever they
 * get, including null.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.model
{
	/// <summary>
	/// Derives from BasicStructure, like the nested blocks that the serializers embed inside
	/// commands, rather than from BasicCommand, so no command id is tied to it.
	/// </summary>
	public class UserProfileStructure : BasicStructure {
		/// <summary>
		/// The array is kept as given, without a copy, so later changes to the caller's array show
		/// through here; null and empty are distinct values.
		/// </summary>
		public generated.com.albevex.orbix.messages.structures.SocialLink[] socialLinks;
		public System.String name;
		public int profileId;
		public int gem;
		public System.Int32 cups;
		public generated.com.albevex.orbix.messages.structures.Planet planet;
		/// <summary>
		/// A byte, so only ranks 0–255 fit; storing a larger rank would need a wider field.
		/// </summary>
		public byte leagueRank;
		/// <summary>
		/// Experience and the resource counts are signed 32-bit values, and their setters do no
		/// checks, so negative values are accepted.
		/// </summary>
		public Int32 experience;
		public Int32 gold;
		public Int32 fish;
		public Int32 bread;
		public Int32 meat;
		public Int32 wood;
		public Int32 stone;
		public Int32 iron;
		/// <summary>
		/// May be null; ToString passes it to BinarySerializeUtils.toString rather than
		/// dereferencing it.
		/// </summary>
		public generated.com.albevex.orbix.clan.structures.ClanMemberWraperStructure clanMember;
		public int stars;
		public int starsToChestLastTime;
		public int starsToChestCoolDownInHours;

		public UserProfileStructure() {
		}

		public generated.com.albevex.orbix.messages.structures.SocialLink[] getSocialLinks() {
			return socialLinks;
		}

		public void setSocialLinks(generated.com.albevex.orbix.messages.structures.SocialLink[] socialLinks) {
			this.socialLinks = socialLinks;
		}

		public System.String getName() {
			return name;
		}

		public void setName(System.String name) {
			this.name = name;
		}

		public int getProfileId() {
			return profileId;
		}

		public void setProfileId(int profileId) {
			this.profileId = profileId;
		}

		public int getGem() {
			return gem;
		}

		public void setGem(int gem) {
			this.gem = gem;
		}

		public System.Int32 getCups() {
			return cups;
		}

		public void setCups(System.Int32 cups) {
			this.cups = cups;
		}

		public generated.com.albevex.orbix.messages.structures.Planet getPlanet() {
			return planet;
		}

		public void setPlanet(generated.com.albevex.orbix.messages.structures.Planet planet) {
			this.planet = planet;
		}

		public byte getLeagueRank() {
			return leagueRank;
		}

		public void setLeagueRank(byte leagueRank) {
			this.leagueRank = leagueRank;
		}

		public Int32 getExperience() {
			return experience;
		}

		public void setExperience(Int32 experience) {
			this.experience = experience;
		}

		public Int32 getGold() {
			return gold;
		}

		public void setGold(Int32 gold) {
			this.gold = gold;
		}

		public Int32 getFish() {
			return fish;
		}

		public void setFish(Int32 fish) {
			this.fish = fish;
		}

		public Int32 getBread() {
			return bread;
		}

		public void setBread(Int32 bread) {
			this.bread = bread;
		}

		public Int32 getMeat() {
			return meat;
		}

		public void setMeat(Int32 meat) {
			this.meat = meat;
		}

		public Int32 getWood() {
			return wood;
		}

		public void setWood(Int32 wood) {
			this.wood = wood;
		}

		public Int32 getStone() {
			return stone;
		}

		public void setStone(Int32 stone) {
			this.stone = stone;
		}

		public Int32 getIron() {
			return iron;
		}

		public void setIron(Int32 iron) {
			this.iron = iron;
		}

		public generated.com.albevex.orbix.clan.structures.ClanMemberWraperStructure getClanMember() {
			return clanMember;
		}

		public void setClanMember(generated.com.albevex.orbix.clan.structures.ClanMemberWraperStructure clanMember) {
			this.clanMember = clanMember;
		}

		public int getStars() {
			return stars;
		}

		public void setStars(int stars) {
			this.stars = stars;
		}

		public int getStarsToChestLastTime() {
			return starsToChestLastTime;
		}

		public void setStarsToChestLastTime(int starsToChestLastTime) {
			this.starsToChestLastTime = starsToChestLastTime;
		}

		public int getStarsToChestCoolDownInHours() {
			return starsToChestCoolDownInHours;
		}

		public void setStarsToChestCoolDownInHours(int starsToChestCoolDownInHours) {
			this.starsToChestCoolDownInHours = starsToChestCoolDownInHours;
		}

		/// <summary>
		/// Builds the text by concatenation: numbers are appended as decimal text, while the array,
		/// the string and the nested objects are formatted by BinarySerializeUtils. The cast to
		/// object[] selects the array overload. For example, gem 5 and cups 120 appear as "gem": 5,
		/// "cups": 120.
		/// </summary>
		public override System.String ToString() {			
			return "{\"socialLinks\": " + BinarySerializeUtils.arrayToString((object[])socialLinks) + ", \"name\": " + BinarySerializeUtils.toString(name) + ", \"profileId\": " + profileId + ", \"gem\": " + gem + ", \"cups\": " + cups + ", \"planet\": " + BinarySerializeUtils.toString(planet) + ", \"leagueRank\": " + leagueRank + ", \"experience\": " + experience + ", \"gold\": " + gold + ", \"fish\": " + fish + ", \"bread\": " + bread + ", \"meat\": " + meat + ", \"wood\": " + wood + ", \"stone\": " + stone + ", \"iron\": " + iron + ", \"clanMember\": " + BinarySerializeUtils.toString(clanMember) + ", \"stars\": " + stars + ", \"starsToChestLastTime\": " + starsToChestLastTime + ", \"starsToChestCoolDownInHours\": " + starsToChestCoolDownInHours + "}";
		}
	}
}
