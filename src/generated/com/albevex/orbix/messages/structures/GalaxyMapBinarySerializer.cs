/*
 * Writes a GalaxyMap as two count-prefixed int arrays, capturedPlanets and then exploredClouds,
 * each a 16-bit count followed by that many ints, and reads them back in the same order. The
 * record holds nothing else, so the first count alone decides where the second array starts. A
 * failed read is logged with the partly built map and returns null.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class GalaxyMapBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public GalaxyMapBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (GalaxyMap)objSelf;

            // A null array writes a count of 0, the same as an empty array. Example:
            // capturedPlanets = [5, 7, 9] and exploredClouds = null take 2 + 12 + 2 = 16 bytes,
            // and reading them back yields an empty exploredClouds array, not null.
            int v0 = (self.capturedPlanets != null ? self.capturedPlanets.Length : 0);
            stream.writeShort((short)(v0 & 0xFFFF));
            if (v0 > 0)
            {
                for (int i = 0; i < v0; i++)
                {
                    var v1 = self.capturedPlanets[i];
                    stream.writeInt(v1);
                }
            }
            int v2 = (self.exploredClouds != null ? self.exploredClouds.Length : 0);
            stream.writeShort((short)(v2 & 0xFFFF));
            if (v2 > 0)
            {
                for (int i = 0; i < v2; i++)
                {
                    var v3 = self.exploredClouds[i];
                    stream.writeInt(v3);
                }
            }
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new GalaxyMap();

            try
            {
                // The count is read as unsigned, so counts from 0 to 65535 are taken as written.
                var v0 = stream.readUnsignedShort();
                var v1 = new int[v0];
                for (int i = 0; i < v0; i++)
                {
                    v1[i] = stream.readInt();
                }
                self.capturedPlanets = v1;
                var v2 = stream.readUnsignedShort();
                var v3 = new int[v2];
                for (int i = 0; i < v2; i++)
                {
                    v3[i] = stream.readInt();
                }
                self.exploredClouds = v3;
                return self;
            }
            catch (Exception e) 
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }

            return null;
        }

        public object deserializeStructureAndConvert(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            return (GalaxyMap)deserializeStructure(stream);
        }
    }
}
