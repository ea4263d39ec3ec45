/*
 * Carries the server's answer to Connect, command 10137: the result short, the profile id, the two
 * strings and the townhall level. Serializing reserves a 7-byte header slot and writes the body.
 * It then rewinds to write the header with the measured body length and puts the writer index back
 * after the body. Deserializing reads the same order and logs and returns null on any exception.
 * ToString prints "***" for a non-null authKey, so the key stays out of text built from it.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server
{
	/// <summary>
	/// Reply to Connect, command id 10137. result 0 = linked; 1 = the platform account is taken.
	/// profileId, authKey, name and townhallLevel describe the profile the platform account
	/// belongs to.
	/// </summary>
	public class ConnectResult : BasicCommand
	{
		public short result;
		public int profileId;
		public string authKey;
		public string name;
		public int townhallLevel;

		/// <summary>
		/// These are plain accessors for name and townhallLevel, which are also public fields.
		/// </summary>
		public string getName()
		{
			return name;
		}

		public int getTownhallLevel()
		{
			return townhallLevel;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"ConnectResult\", \"result\": " + BinarySerializeUtils.toString((object)result) +
				", \"profileId\": " + profileId + ", \"authKey\": " + BinarySerializeUtils.toString(authKey != null ? "***" : null) +
				", \"name\": " + BinarySerializeUtils.toString(name) + ", \"townhallLevel\": " + townhallLevel + "}";
		}
	}

	public class ConnectResultBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public ConnectResultBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			ConnectResult self = (ConnectResult)objSelf;
			int start = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(start + 7);
			// The result leads the body and is always followed by the other fields, whatever its
			// value.
			stream.writeShort(self.result);
			stream.writeInt(self.profileId);
			BinarySerializeUtils.writeUTF(stream, self.authKey);
			BinarySerializeUtils.writeUTF(stream, self.name);
			stream.writeInt(self.townhallLevel);
			int length = stream.writerIndex() - start - 7;
			stream.markWriterIndex();
			stream.writerIndex(start);
			BinaryCommandHeaderUtils.writeHeader(stream, 10137, length);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			ConnectResult self = new ConnectResult();
			stream.markReaderIndex();
			try
			{
				self.result = stream.readShort();
				self.profileId = stream.readInt();
				self.authKey = BinarySerializeUtils.readUTF(stream);
				self.name = BinarySerializeUtils.readUTF(stream);
				self.townhallLevel = stream.readInt();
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
