/*
 * Serializes a MissionStructure as two nested records, each with the short marker 1 in front. The
 * MissionPlanetStructure comes first, then the MissionMeta, each encoded by its own serializer
 * taken from the shared BinarySerializer. Reading skips each marker and calls the same serializers
 * in the same order. The planet part must be read in full before the meta part begins.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.structures
{
    public class MissionStructureBinarySerializer : IStructureSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public MissionStructureBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream)
        {
            MissionStructure self = (MissionStructure)objSelf;

            // A marker goes before each nested record, and the reader discards it.
            stream.writeShort(1);
            serializer.getStructureSerializer<MissionPlanetStructure, MissionPlanetStructure>().serializeStructure(self.missionPlanetStructure, stream);
            stream.writeShort(1);
            serializer.getStructureSerializer<MissionMeta, MissionMeta>().serializeStructure(self.missionMeta, stream);
        }

        public object deserializeStructure(ChannelBuffer stream)
        {
            MissionStructure self = new MissionStructure();

            try
            {
                stream.readShort(); //type
                // A failure inside the nested serializer comes back as null and does not stop the
                // MissionMeta read that follows.
                self.missionPlanetStructure = (MissionPlanetStructure)serializer.getStructureSerializer<MissionPlanetStructure, MissionPlanetStructure>().deserializeStructure(stream);
                stream.readShort(); //type
                self.missionMeta = (MissionMeta)serializer.getStructureSerializer<MissionMeta, MissionMeta>().deserializeStructure(stream);
                return self;
            }
            catch (Exception ex)
            {
                // This catch only gets exceptions that the nested serializers do not catch
                // themselves, such as a failed marker read.
                logger.error("in deserialization: " + ex, ex);
                logger.error("self: " + self);
            }

            return null;
        }
        public Object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            return (MissionStructure)deserializeStructure(stream);
        }

    }
}
