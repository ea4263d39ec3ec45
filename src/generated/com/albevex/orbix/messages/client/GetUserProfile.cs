/*
 * Requests a user profile by a string id. The serializer writes the id with
 * BinarySerializeUtils.writeUTF and reads it back with readUTF, so the body length depends on how
 * that helper encodes the string. As with the other commands, the header is filled into the
 * reserved space once the body length has been measured.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class GetUserProfile : BasicCommand
	{
		public string userProfileId;

		public GetUserProfile(){}

		public string getUserProfileId()
		{
			return userProfileId;
		}

		public void setUserProfileId(string userProfileId)
		{
			this.userProfileId = userProfileId;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"GetUserProfile\", "
				+ "\"userProfileId\": " + BinarySerializeUtils.toString(userProfileId)
				+ "}";
		}
	}

	public partial class GetUserProfileBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public GetUserProfileBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			GetUserProfile self = (GetUserProfile) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			// The body length is whatever writeUTF produced; it is measured afterwards from the
			// writer index, not predicted.
			BinarySerializeUtils.writeUTF(stream, self.userProfileId);
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			// The header is written over the 7 reserved bytes, and the writer index then returns
			// to the end of the body.
			BinaryCommandHeaderUtils.writeHeader(stream, 4, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			GetUserProfile result = new GetUserProfile();
			stream.markReaderIndex();
			try
			{
				// A failure inside readUTF is caught below, logged with the partly built command,
				// and turned into a null result.
				string userProfileId = BinarySerializeUtils.readUTF(stream);
				result.userProfileId = userProfileId;
				return result;
			}
			catch(Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
