/*
 * Sends the request to link a profile to a platform account. The body is the profile id, the
 * platform id and the two strings, in that order, after a 7-byte header slot that is filled in
 * once the body length is known. The deserializer reads the same order. ToString prints "***"
 * whenever the auth key is set, so logged text does not carry it.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	/// <summary>
	/// Links the profile to a platform account (e.g. a Google Play e-mail), command id 137.
	/// Answered by ConnectResult.
	/// </summary>
	public class Connect : BasicCommand
	{
		public int profileId;
		public short platformId;
		public string socialId;
		public string socialAuthKey;

		public override string ToString()
		{
			return "{\"COMMAND\": \"Connect\", \"profileId\": " + profileId +
				", \"platformId\": " + BinarySerializeUtils.toString((object)platformId) +
				", \"socialId\": " + BinarySerializeUtils.toString(socialId) +
				", \"socialAuthKey\": " + BinarySerializeUtils.toString(socialAuthKey != null ? "***" : null) + "}";
		}
	}

	public class ConnectBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public ConnectBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		/// <summary>
		/// The body length is 6 bytes (an int and a short) plus whatever writeUTF takes for the two
		/// strings. It is measured from the writer index rather than computed.
		/// </summary>
		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			Connect self = (Connect)objSelf;
			int start = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(start + 7);
			stream.writeInt(self.profileId);
			stream.writeShort(self.platformId);
			BinarySerializeUtils.writeUTF(stream, self.socialId);
			BinarySerializeUtils.writeUTF(stream, self.socialAuthKey);
			int length = stream.writerIndex() - start - 7;
			stream.markWriterIndex();
			stream.writerIndex(start);
			BinaryCommandHeaderUtils.writeHeader(stream, 137, length);
			stream.resetWriterIndex();
		}

		/// <summary>
		/// If reading fails partway, the command is logged with the fields read so far and null is
		/// returned.
		/// </summary>
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			Connect self = new Connect();
			stream.markReaderIndex();
			try
			{
				self.profileId = stream.readInt();
				self.platformId = stream.readShort();
				self.socialId = BinarySerializeUtils.readUTF(stream);
				self.socialAuthKey = BinarySerializeUtils.readUTF(stream);
				return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
