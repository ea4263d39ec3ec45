/*
 * Converts PvpProfileStructure to and from bytes as a nested structure with no header.
 * serializeStructure writes the fields in declaration order, and deserializeStructure reads them
 * in the same order. Both pass the nested Planet to the serializer that the shared
 * BinarySerializer returns for that type.
 */
using System;
using Albevex.Common;

using Albevex.Ported.Netty;

using Albevex.Serialization;


namespace generated.com.albevex.pvp.model
{
	
	
	
	
	
	public class PvpProfileStructureBinarySerializer : IStructureSerializer {
		private Logger logger;
		
		private BinarySerializer serializer;
		
		
		
		public PvpProfileStructureBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		// serializes structure structure
		public void serializeStructure(object objSelf, ChannelBuffer stream) {
			generated.com.albevex.pvp.model.PvpProfileStructure self = ((generated.com.albevex.pvp.model.PvpProfileStructure)(objSelf));
			// Before the name the layout is 1 + 4 bytes; after it come 4 + 4 + 4 + 2 bytes plus 4
			// per resource, then the planet.
			stream.writeByte(self.platformId);
			stream.writeInt(self.profileId);
			BinarySerializeUtils.writeUTF(stream, self.name);
			stream.writeInt(self.gem);
			stream.writeInt(self.cups);
			stream.writeInt(self.experience);
			int resourcesLength = (self.resources != null) ? self.resources.Length : 0;
			// Only the low 16 bits of the count are written; the reader treats them as unsigned.
			stream.writeShort(((short)((resourcesLength & 65535))));
			if ((resourcesLength > 0)) {
				for (int i = 0; (i < resourcesLength); i = (i + 1)) {
					int item = self.resources[i];
					stream.writeInt(item);
				}
			}
			// Marker before the nested planet, written unconditionally, even when planet is null;
			// the reader discards it.
			stream.writeShort(1);
			serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.Planet, generated.com.albevex.orbix.messages.structures.Planet>().serializeStructure(self.planet, stream);
		}
		
		
		// deserializes structure structure
		public object deserializeStructure(ChannelBuffer stream) {
			generated.com.albevex.pvp.model.PvpProfileStructure self = new generated.com.albevex.pvp.model.PvpProfileStructure();
			try {
				byte tmp_platformId = stream.readByte();
				self.platformId = tmp_platformId;
				int tmp_profileId = stream.readInt();
				self.profileId = tmp_profileId;
				System.String tmp_name = BinarySerializeUtils.readUTF(stream);
				self.name = tmp_name;
				int tmp_gem = stream.readInt();
				self.gem = tmp_gem;
				int tmp_cups = stream.readInt();
				self.cups = tmp_cups;
				int tmp_experience = stream.readInt();
				self.experience = tmp_experience;
				int resourcesLength = stream.readUnsignedShort();
				// Always a fresh array, so resources is never null after a successful read.
				int[] ret_resources = new int[resourcesLength];
				for (int i = 0; (i < resourcesLength); i = (i + 1)) {
					int item = stream.readInt();
					ret_resources[i] = item;
				}
				self.resources = ret_resources;
				// Drop the marker written before the planet without checking it.
				stream.readShort();
				self.planet = ((generated.com.albevex.orbix.messages.structures.Planet)(serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.Planet, generated.com.albevex.orbix.messages.structures.Planet>().deserializeStructure(stream)));
				return self;
			}
			catch (System.Exception err) {
				logger.error(("in deserialization: " + err.ToString()), err);
				logger.error(("self: " + self));
			}
			return null;
		}
		
		// deserializes structure and casts it to its type
		public object deserializeStructureAndConvert(ChannelBuffer stream) {
			// Same object as deserializeStructure, cast to PvpProfileStructure; null stays null.
			return ((generated.com.albevex.pvp.model.PvpProfileStructure)(deserializeStructure(stream)));
		}
	}
}
