/*
 * Serializes SocialConnect as a header carrying 118 and the payload length, then a short 1, the
 * SocialLink through the BinarySerializer's structure serializer, authKey as UTF, and friendIds as
 * a 16-bit count followed by one UTF string each. deserializeCommand walks the same layout,
 * discarding the leading short.
 */
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class SocialConnectBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public SocialConnectBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			SocialConnect socialConnect = (SocialConnect)objSelf;
			int num = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			// A fixed short 1 is written before the fields; the reader consumes and ignores it, so
			// both sides must keep it.
			stream.writeShort((short)1);
			this.serializer.getStructureSerializer<SocialLink, SocialLink>().serializeStructure(socialConnect.socialLink, stream);
			BinarySerializeUtils.writeUTF(stream, socialConnect.authKey);
			// A null friendIds is written as count 0, so it reads back as an empty array rather
			// than null.
			int num2 = (socialConnect.friendIds != null) ? socialConnect.friendIds.Length : 0;
			// Only the low 16 bits of the count are written, so the array must stay below 65536
			// entries for the reader's count to match.
			stream.writeShort((short)(num2 & 65535));
			if (num2 > 0)
			{
				for (int i = 0; i < num2; i++)
				{
					string text = socialConnect.friendIds[i];
					BinarySerializeUtils.writeUTF(stream, text);
				}
			}
			int num3 = stream.writerIndex() - num - 7;
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)118, num3);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			SocialConnect socialConnect = new SocialConnect();
			stream.markReaderIndex();
			try
			{
				stream.readShort();
				socialConnect.socialLink = (SocialLink)this.serializer.getStructureSerializer<SocialLink, SocialLink>().deserializeStructureAndConvert(stream);
				socialConnect.authKey = BinarySerializeUtils.readUTF(stream);
				int num = stream.readUnsignedShort();
				string[] array = new string[num];
				for (int i = 0; i < num; i++)
				{
					array[i] = BinarySerializeUtils.readUTF(stream);
				}
				socialConnect.friendIds = array;
				return socialConnect;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + socialConnect);
			}
			return null;
		}
	}
}
