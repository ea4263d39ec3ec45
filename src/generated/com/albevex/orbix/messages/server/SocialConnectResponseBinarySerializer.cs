/*
 * Writes and reads a SocialConnectResponse as a 7-byte header for command 10118 and a body with
 * status, errors, a counted array of FriendProfileStructure, the short totalFriendsCount, and
 * sessionKey. serializeCommand reserves the header space, writes the body, and rewinds to fill the
 * header with the body length. deserializeCommand reads the same fields in the same order. Each
 * friend profile is decoded by the structure serializer from the shared BinarySerializer. Any
 * change to field order must be made in both methods.
 */
namespace generated.com.albevex.orbix.messages.server
{
	using System;
	using BinarySerializer = Albevex.Serialization.BinarySerializer;
	using Command = Albevex.Serialization.Command;
	using ICommandSerializer = Albevex.Serialization.ICommandSerializer;
	using ISerializer = Albevex.Serialization.ISerializer;
	using BinaryCommandHeaderUtils = Albevex.Serialization.BinaryCommandHeaderUtils;
	using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
	using IRuntimeSerializer = Albevex.Serialization.IRuntimeSerializer;
	using IOUtils = Albevex.Common.IOUtils;
	using Logger = Albevex.Common.Logger;
	using AdaptMath = Albevex.Common.AdaptMath;
	using StopWatch = Albevex.Common.StopWatch;
	using ChannelBuffer = Albevex.Ported.Netty.ChannelBuffer;
	using FriendProfileStructure = generated.com.albevex.orbix.messages.structures.FriendProfileStructure;

	public class SocialConnectResponseBinarySerializer : ICommandSerializer, ISerializer 
	{
		private Logger logger;
		private BinarySerializer serializer;
		
		public SocialConnectResponseBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			SocialConnectResponse self = ((SocialConnectResponse)objSelf);
			// Saves the header position and skips the 7 header bytes until the body length is
			// known.
			int c1 = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(c1 + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// A null array becomes count 0. The count travels as 16 bits and is read unsigned, so
			// up to 65535 profiles round-trip.
			int n2 = (self.friendProfileStructures != null) ? self.friendProfileStructures.Length : 0;
			stream.writeShort(((short)n2));
			if (n2 > 0)
			{
				{
					for (int i = 0; i < n2; i++)
					{
						FriendProfileStructure o3 = self.friendProfileStructures[i];
						// Each profile is preceded by a flag of 1 without a null check. The reader
						// skips this flag and always decodes a profile.
						stream.writeShort(1);
						serializer.getStructureSerializer<FriendProfileStructure, FriendProfileStructure>().serializeStructure(o3, stream);
					}
				}
			}
			// totalFriendsCount follows the array, so the reader must finish all profiles before
			// reading it.
			stream.writeShort(self.totalFriendsCount);
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);
			// For example, with c1 = 0 and the writer at 507, the body length is 507 - 0 - 7 =
			// 500.
			int commandLength = stream.writerIndex() - c1 - 7;
			// Mark, rewind to c1, write the header, then reset, so the writer ends after
			// sessionKey and not after the header.
			stream.markWriterIndex();
			stream.writerIndex(c1);
			BinaryCommandHeaderUtils.writeHeader(stream, (int)(short)10118, commandLength);
			stream.resetWriterIndex();
		}
		
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			SocialConnectResponse self = new SocialConnectResponse();
			// Records the reader position at the body's start.
			stream.markReaderIndex();
			try
			{
				short status = stream.readShort();
				self.status = status;
				self.errors = BinarySerializeUtils.readUTF(stream);

				// The unsigned count sizes the array before any profile is read; 0 gives an empty
				// array.
				int friendProfileStructures_arrayPrefix = stream.readUnsignedShort();
				FriendProfileStructure[] friendProfileStructures_array = new FriendProfileStructure[friendProfileStructures_arrayPrefix];
				for (int friendProfileStructures_i = 0; friendProfileStructures_i < friendProfileStructures_arrayPrefix; friendProfileStructures_i++)
				{
					// Drops the per-element flag written by serializeCommand.
					stream.readShort();
					friendProfileStructures_array[friendProfileStructures_i] = (FriendProfileStructure)serializer.getStructureSerializer<FriendProfileStructure, FriendProfileStructure>().deserializeStructureAndConvert(stream);
				}
				self.friendProfileStructures = friendProfileStructures_array;
				self.totalFriendsCount = stream.readShort();
				self.sessionKey = BinarySerializeUtils.readUTF(stream);
				return self;
			}
			catch (Exception exc)
			{
				logger.error("in deserialization: " + exc.ToString(), exc);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
