/*
 * Pairs a MissionPlanetStructure with its MissionMeta, so one object carries both the planet
 * description and the progress for a mission. The accessors read and replace the two references
 * directly.
 */
using System;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class MissionStructure : BasicStructure
    {

        public MissionPlanetStructure missionPlanetStructure;
        public MissionMeta missionMeta;

        public MissionStructure()
        {
        }

        public MissionPlanetStructure getMissionPlanetStructure()
        {
            return missionPlanetStructure;
        }

        public void setMissionPlanetStructure(MissionPlanetStructure missionPlanetStructure)
        {
            this.missionPlanetStructure = missionPlanetStructure;
        }

        public MissionMeta getMissionMeta()
        {
            return missionMeta;
        }

        public void setMissionMeta(MissionMeta missionMeta)
        {
            this.missionMeta = missionMeta;
        }

        public override String ToString()
        {
            // Both parts are rendered through BinarySerializeUtils.toString, which nests their own
            // JSON-like text inside this one.
            return "{" + "\"missionPlanetStructure\": " + BinarySerializeUtils.toString(missionPlanetStructure) + ", \"missionMeta\": " + BinarySerializeUtils.toString(missionMeta) + "}";
        }
    }
}
