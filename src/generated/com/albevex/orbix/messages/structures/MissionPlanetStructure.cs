/*
 * Describes a mission's planet: a string id and name, an int profile id, a nested Planet holding
 * the full planet state, and an int boss id. The setters store the given references, so a Planet
 * passed in is shared, not copied.
 */
using System;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class MissionPlanetStructure : BasicStructure
    {

        public string stringId;
        public string name;
        public int profileId;
        /// <summary>
        /// Written through the serializer registered for Planet, with a short marker before it.
        /// </summary>
        public Planet planet;
        public int bossId;

        public MissionPlanetStructure()
        {
        }

        public string getStringId()
        {
            return stringId;
        }

        public void setStringId(string stringId)
        {
            this.stringId = stringId;
        }

        public string getName()
        {
            return name;
        }

        public void setName(string name)
        {
            this.name = name;
        }

        public int getProfileId()
        {
            return profileId;
        }

        public void setProfileId(int profileId)
        {
            this.profileId = profileId;
        }

        public Planet getPlanet()
        {
            return planet;
        }

        public void setPlanet(Planet planet)
        {
            this.planet = planet;
        }

        public int getBossId()
        {
            return bossId;
        }

        public void setBossId(int bossId)
        {
            this.bossId = bossId;
        }

        public override String ToString()
        {
            // The strings and the nested Planet go through BinarySerializeUtils.toString, while
            // the ints are joined directly. Logging this object therefore includes the Planet's
            // full text.
            return "{" + "\"stringId\": " + BinarySerializeUtils.toString(stringId) + ", \"name\": " + BinarySerializeUtils.toString(name) + ", \"profileId\": " + profileId + ", \"planet\": " + BinarySerializeUtils.toString(planet) + ", \"bossId\": " + bossId + "}";
        }
    }
}
