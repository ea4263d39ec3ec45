/*
 * Sends help to a friend as an int profile id plus a nested HelpStructure. The nested part is
 * handled by the structure serializer that the shared BinarySerializer returns for HelpStructure,
 * so this class only builds the framing around it. A short with value 1 always comes before the
 * structure on the wire. The reader reads that short, ignores it, and then passes the stream to
 * the structure deserializer.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class HelpFriend : BasicCommand
	{
		public int friendProfileId;
		/// <summary>
		/// Nested structure whose bytes are produced by the structure serializer, not by this
		/// class.
		/// </summary>
		public generated.com.albevex.orbix.messages.structures.HelpStructure helpStructure;

		public HelpFriend(){}

		public int getFriendProfileId()
		{
			return friendProfileId;
		}

		public void setFriendProfileId(int friendProfileId)
		{
			this.friendProfileId = friendProfileId;
		}
		public generated.com.albevex.orbix.messages.structures.HelpStructure getHelpStructure()
		{
			return helpStructure;
		}

		public void setHelpStructure(generated.com.albevex.orbix.messages.structures.HelpStructure helpStructure)
		{
			this.helpStructure = helpStructure;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"HelpFriend\", "
				+ "\"friendProfileId\": " + friendProfileId + ", "
				+ "\"helpStructure\": " + BinarySerializeUtils.toString(helpStructure)
				+ "}";
		}
	}

	public partial class HelpFriendBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public HelpFriendBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			HelpFriend self = (HelpFriend) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			stream.writeInt(self.friendProfileId);
			// This marker is always written as 1; the reader below skips it without checking its
			// value. In Login, the same slot holds 0 when the structure is absent.
			stream.writeShort(1);
			// The structure serializer appends to the same buffer, so its bytes are counted in the
			// body length computed next.
			serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.HelpStructure,generated.com.albevex.orbix.messages.structures.HelpStructure>().serializeStructure(self.helpStructure, stream);
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 122, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			HelpFriend result = new HelpFriend();
			stream.markReaderIndex();
			try
			{
				int friendProfileId = stream.readInt();
				result.friendProfileId = friendProfileId;
				// Consumes the 2-byte marker so the structure deserializer starts at the
				// structure's first byte.
				stream.readShort();
				// deserializeStructureAndConvert returns an object, which is why the result is
				// cast to HelpStructure.
				generated.com.albevex.orbix.messages.structures.HelpStructure helpStructure = (generated.com.albevex.orbix.messages.structures.HelpStructure)serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.HelpStructure,generated.com.albevex.orbix.messages.structures.HelpStructure>().deserializeStructureAndConvert(stream);
				result.helpStructure = helpStructure;
				return result;
			}
			catch(Exception e)
			{
				// Any failure while reading the id, the marker or the structure is logged, and the
				// method returns null.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
