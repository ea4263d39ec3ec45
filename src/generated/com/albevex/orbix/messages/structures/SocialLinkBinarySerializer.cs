/*
 * Writes a SocialLink as a two-byte socialNet followed by stringId in writeUTF's format, and reads
 * the same two values back in that order. A failed read is logged with the partly filled link and
 * yields null instead of an exception; writes let exceptions escape.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class SocialLinkBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public SocialLinkBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			SocialLink self = (SocialLink) objSelf;
			//fields 
			stream.writeShort(self.socialNet);
			BinarySerializeUtils.writeUTF(stream, self.stringId);
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			SocialLink self = new SocialLink();
			try
			{
				//fields
				self.socialNet = stream.readShort();
				self.stringId = BinarySerializeUtils.readUTF(stream);
				return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}

		/// <summary>
		/// The cast passes null through, so a failed read also returns null here.
		/// </summary>
		public object deserializeStructureAndConvert(ChannelBuffer stream)
		{
			return (SocialLink) deserializeStructure(stream);
		}
	}
}
