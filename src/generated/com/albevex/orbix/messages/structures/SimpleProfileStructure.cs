/*
 * Holds a profile summary: id, name, cups, experience, league rank and clan details, with get and
 * set pairs and a JSON-like ToString. Its nine fields match the first nine of
 * RatingProfileStructure in name, type and order, but the two classes are separate, unrelated
 * types.
 */
using System;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;

    public class SimpleProfileStructure : BasicStructure {
        public int profileId;
        /// <summary>
        /// May be null until set. ToString passes it through BinarySerializeUtils.toString rather
        /// than concatenating it directly.
        /// </summary>
        public String name;
        public int cups;
        public int experience;
        public int leagueRank;
        public int clanId;
        /// <summary>
        /// Handled the same way as name in ToString.
        /// </summary>
        public String clanName;
        /// <summary>
        /// byte, so 0 to 255.
        /// </summary>
        public byte clanEmblem;
        /// <summary>
        /// The only 16-bit field. Unlike the other numbers, ToString formats it through
        /// BinarySerializeUtils.toString.
        /// </summary>
        public short clanRank;

        /// <summary>
        /// Strings start null and numbers start at zero.
        /// </summary>
        public SimpleProfileStructure() {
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

        /// <summary>
        /// Produces the same keys as the first nine entries of RatingProfileStructure's ToString
        /// and stops at clanRank.
        /// </summary>
        public override String ToString() {
            return "{\"profileId\": " + profileId + ", \"name\": " + BinarySerializeUtils.toString(name) + ", \"cups\": " + cups + ", \"experience\": " + experience + ", \"leagueRank\": " + leagueRank + ", \"clanId\": " + clanId + ", \"clanName\": " + BinarySerializeUtils.toString(clanName) + ", \"clanEmblem\": " + clanEmblem + ", \"clanRank\": " + BinarySerializeUtils.toString(clanRank) + "}";
        }
    }
}
