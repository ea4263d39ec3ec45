/*
 * Writes a BuildingWeapon as three single bytes, layer, sectorId and weaponId, and reads them back
 * in the same order. A read that throws, for instance when fewer than three bytes are left on the
 * stream, is logged with the partly filled object and yields null. deserializeStructureAndConvert
 * only casts that result.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class BuildingWeaponBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public BuildingWeaponBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (BuildingWeapon)objSelf;

            stream.writeByte(self.layer);
            stream.writeByte(self.sectorId);
            stream.writeByte(self.weaponId);
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new BuildingWeapon();

            try
            {
                self.layer = stream.readByte();
                self.sectorId = stream.readByte();
                self.weaponId = stream.readByte();
                return self;
            }
            catch (Exception e) 
            {
                // The object's ToString shows the fields set before the failure; the fields after
                // it still hold 0.
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }

            return null;
        }

        public object deserializeStructureAndConvert(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            return (BuildingWeapon)deserializeStructure(stream);
        }
    }
}
