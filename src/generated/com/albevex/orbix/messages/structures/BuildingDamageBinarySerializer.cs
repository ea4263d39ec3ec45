/*
 * Converts a BuildingDamage between object form and a binary stream. serializeStructure writes
 * layer, sectorId and damage in that order, and deserializeStructure reads them back in the same
 * order, so the two methods must change together. Any exception while reading is logged, and the
 * caller gets null.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class BuildingDamageBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public BuildingDamageBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (BuildingDamage)objSelf;

            stream.writeByte(self.layer);
            stream.writeByte(self.sectorId);
            stream.writeFloat(self.damage);
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new BuildingDamage();

            // Fields read before a failure stay set on self, so the second log line shows how far
            // reading got.
            try
            {
                var v0 = stream.readByte();
                self.layer = v0;
                self.sectorId = stream.readByte();
                self.damage = stream.readFloat();
                return self;
            }
            catch (Exception e) 
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }

            return null;
        }

        /// <summary>
        /// The cast passes a null from deserializeStructure straight through, so callers must check
        /// the result for null.
        /// </summary>
        public object deserializeStructureAndConvert(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            return (BuildingDamage)deserializeStructure(stream);
        }
    }
}
