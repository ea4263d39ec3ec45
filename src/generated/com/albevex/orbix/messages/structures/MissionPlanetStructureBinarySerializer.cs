/*
 * Writes a MissionPlanetStructure in this order: two UTF strings, an int profile id, a short
 * marker, the nested Planet record from the Planet serializer, and an int boss id. Reading repeats
 * that order and skips the marker. The boss id therefore sits after all of the Planet's bytes and
 * can only be read once the Planet has been read in full.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.structures
{
    public class MissionPlanetStructureBinarySerializer : IStructureSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public MissionPlanetStructureBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream)
        {
            MissionPlanetStructure self = (MissionPlanetStructure)objSelf;

            // Both strings go through BinarySerializeUtils, so the writer and reader use the same
            // string encoding.
            BinarySerializeUtils.writeUTF(stream, self.stringId);
            BinarySerializeUtils.writeUTF(stream, self.name);
            stream.writeInt(self.profileId);
            // The marker short 1 comes before the nested Planet, and deserializeStructure reads
            // and discards it.
            stream.writeShort(1);
            // The Planet serializer is fetched from the shared BinarySerializer on each call.
            serializer.getStructureSerializer<Planet, Planet>().serializeStructure(self.planet, stream);
            stream.writeInt(self.bossId);
        }

        public object deserializeStructure(ChannelBuffer stream)
        {
            MissionPlanetStructure self = new MissionPlanetStructure();

            try
            {
                self.stringId = BinarySerializeUtils.readUTF(stream);
                self.name = BinarySerializeUtils.readUTF(stream);
                self.profileId = stream.readInt();
                // The marker must be consumed before the Planet bytes, or the Planet read would
                // start two bytes too early.
                stream.readShort(); //type
                // A failed Planet read returns null here instead of throwing, and decoding goes on
                // to the boss id.
                self.planet = (Planet)serializer.getStructureSerializer<Planet, Planet>().deserializeStructure(stream);
                self.bossId = stream.readInt();
                return self;
            }
            catch (Exception ex)
            {
                logger.error("in deserialization: " + ex, ex);
                logger.error("self: " + self);
            }

            return null;
        }
        public Object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            return (MissionPlanetStructure)deserializeStructure(stream);
        }

    }
}
