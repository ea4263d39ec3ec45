/*
 * Holds one profile's rating entry as public fields with get and set pairs, plus a ToString that
 * renders them as JSON-like text. RatingProfileStructureBinarySerializer reads and writes these
 * fields directly, not through the accessors, in the order they are declared here.
 */
using System;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;

    /// <summary>
    /// Has the same first nine fields, with the same names, types and order, as
    /// SimpleProfileStructure, and adds attackWinCount, defenceWinCount and oldPlace. It does not
    /// derive from SimpleProfileStructure, so neither type can be passed where the other is
    /// expected.
    /// </summary>
    public class RatingProfileStructure : BasicStructure {
        public int profileId;
        public String name;
        public int cups;
        public int experience;
        public int leagueRank;
        public int clanId;
        public String clanName;
        /// <summary>
        /// byte is unsigned in C#, so clanEmblem holds 0 to 255.
        /// </summary>
        public byte clanEmblem;
        /// <summary>
        /// The only 16-bit field. The serializer writes it with writeShort and reads it with
        /// readShort, keeping the sign.
        /// </summary>
        public short clanRank;
        public int attackWinCount;
        public int defenceWinCount;
        public int oldPlace;

        /// <summary>
        /// Strings stay null and numbers zero until they are set or deserialized.
        /// </summary>
        public RatingProfileStructure() {
        }

        public int getProfileId() {
            return profileId;
        }
        public void setProfileId(int profileId) {
            this.profileId = profileId;
        }
        public String getName() {
            return name;
        }
        public void setName(String name) {
            this.name = name;
        }
        public int getCups() {
            return cups;
        }
        public void setCups(int cups) {
            this.cups = cups;
        }
        public int getExperience() {
            return experience;
        }
        public void setExperience(int experience) {
            this.experience = experience;
        }
        public int getLeagueRank() {
            return leagueRank;
        }
        public void setLeagueRank(int leagueRank) {
            this.leagueRank = leagueRank;
        }
        public int getClanId() {
            return clanId;
        }
        public void setClanId(int clanId) {
            this.clanId = clanId;
        }
        public String getClanName() {
            return clanName;
        }
        public void setClanName(String clanName) {
            this.clanName = clanName;
        }
        public byte getClanEmblem() {
            return clanEmblem;
        }
        public void setClanEmblem(byte clanEmblem) {
            this.clanEmblem = clanEmblem;
        }
        public short getClanRank() {
            return clanRank;
        }
        public void setClanRank(short clanRank) {
            this.clanRank = clanRank;
        }
        public int getAttackWinCount() {
            return attackWinCount;
        }
        public void setAttackWinCount(int attackWinCount) {
            this.attackWinCount = attackWinCount;
        }
        public int getDefenceWinCount() {
            return defenceWinCount;
        }
        public void setDefenceWinCount(int defenceWinCount) {
            this.defenceWinCount = defenceWinCount;
        }
        public int getOldPlace() {
            return oldPlace;
        }
        public void setOldPlace(int oldPlace) {
            this.oldPlace = oldPlace;
        }

        /// <summary>
        /// name, clanName and clanRank go through BinarySerializeUtils.toString, while the other
        /// numbers are concatenated directly. The serializer's catch block logs this text for a
        /// partly read object.
        /// </summary>
        public override String ToString() {
            return "{\"profileId\": " + profileId + ", \"name\": " + BinarySerializeUtils.toString(name) + ", \"cups\": " + cups + ", \"experience\": " + experience + ", \"leagueRank\": " + leagueRank + ", \"clanId\": " + clanId + ", \"clanName\": " + BinarySerializeUtils.toString(clanName) + ", \"clanEmblem\": " + clanEmblem + ", \"clanRank\": " + BinarySerializeUtils.toString(clanRank) + ", \"attackWinCount\": " + attackWinCount + ", \"defenceWinCount\": " + defenceWinCount + ", \"oldPlace\": " + oldPlace + "}";
        }
    }
}
