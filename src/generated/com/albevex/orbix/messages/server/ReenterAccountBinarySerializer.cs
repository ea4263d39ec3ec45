/*
 * Converts a ReenterAccount message to and from a Netty-style ChannelBuffer. serializeCommand
 * reserves a 7-byte gap, writes the body fields in a fixed order, then goes back and fills the gap
 * with the header for command 10003 and the body length. deserializeCommand reads the same fields
 * in the same order into a new ReenterAccount. Each nested structure is handled by a serializer
 * taken from the shared BinarySerializer. The two methods must stay in step field by field,
 * because a field added, dropped or moved on one side shifts every later read.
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
	using UserProfileStructure = generated.com.albevex.orbix.model.UserProfileStructure;
	using ChestHeader = generated.com.albevex.orbix.messages.structures.ChestHeader;
	using InviteStructure = generated.com.albevex.orbix.clan.structures.InviteStructure;
	using ChatMessageItem = generated.com.albevex.orbix.messages.structures.ChatMessageItem;
	using DailyItemsStructure = generated.com.albevex.orbix.model.DailyItemsStructure;
	using LoginAwardStructure = generated.com.albevex.orbix.messages.structures.LoginAwardStructure;
	using BattleInfo = generated.com.albevex.orbix.messages.structures.BattleInfo;

	/// <summary>
	/// logger receives deserialization failures, and serializer supplies the per-type structure
	/// serializers for every nested field.
	/// </summary>
	public class ReenterAccountBinarySerializer : ICommandSerializer, ISerializer 
	{
		private Logger logger;
		private BinarySerializer serializer;
		
		public ReenterAccountBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		
		/// <summary>
		/// objSelf must be a ReenterAccount or the cast throws. Writing starts at the buffer's
		/// current writer index, and on return the writer sits just past the body.
		/// </summary>
		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			ReenterAccount self = ((ReenterAccount)objSelf);
			// c1 remembers where the header goes. ensureWritableBytes makes room for 7 bytes, and
			// moving the writer past them leaves a gap that the header fills once the body length
			// is known.
			int c1 = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(c1 + 7);
			// A nullable structure is sent as a 16-bit flag: 0 means absent with nothing after it,
			// and 1 is followed by the structure itself.
			if (self.userProfileStructure == null)
			{
				stream.writeShort(0);
			}
			else
			{
				stream.writeShort(1);
				serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().serializeStructure(self.userProfileStructure, stream);
			}
			// A null array is written as count 0, so it comes back as an empty array, not null.
			// The count is cast to short and read back unsigned, so lengths up to 65535
			// round-trip. For example, 40000 is written as the short -25536 and read back as
			// 40000.
			int n2 = (self.loginAwards != null) ? self.loginAwards.Length : 0;
			stream.writeShort(((short)n2));
			if (n2 > 0)
			{
				{
					for (int i = 0; i < n2; i++)
					{
						// Each element of loginAwards, attacks, invites, chat and inbox is
						// prefixed with a flag of 1 without checking the element, and the reader
						// discards that flag.
						LoginAwardStructure o3 = self.loginAwards[i];
						stream.writeShort(1);
						serializer.getStructureSerializer<LoginAwardStructure, LoginAwardStructure>().serializeStructure(o3, stream);
					}
				}
			}
			stream.writeInt(self.serverTime);
			int n4 = (self.attacks != null) ? self.attacks.Length : 0;
			stream.writeShort(((short)n4));
			if (n4 > 0)
			{
				{
					for (int i = 0; i < n4; i++)
					{
						BattleInfo o5 = self.attacks[i];
						stream.writeShort(1);
						serializer.getStructureSerializer<BattleInfo, BattleInfo>().serializeStructure(o5, stream);
					}
				}
			}
			int n6 = (self.invites != null) ? self.invites.Length : 0;
			stream.writeShort(((short)n6));
			if (n6 > 0)
			{
				{
					for (int i = 0; i < n6; i++)
					{
						InviteStructure o7 = self.invites[i];
						stream.writeShort(1);
						serializer.getStructureSerializer<InviteStructure, InviteStructure>().serializeStructure(o7, stream);
					}
				}
			}
			int n8 = (self.chat != null) ? self.chat.Length : 0;
			stream.writeShort(((short)n8));
			if (n8 > 0)
			{
				{
					for (int i = 0; i < n8; i++)
					{
						ChatMessageItem o9 = self.chat[i];
						stream.writeShort(1);
						serializer.getStructureSerializer<ChatMessageItem, ChatMessageItem>().serializeStructure(o9, stream);
					}
				}
			}
			int n10 = (self.inbox != null) ? self.inbox.Length : 0;
			stream.writeShort(((short)n10));
			if (n10 > 0)
			{
				{
					for (int i = 0; i < n10; i++)
					{
						ChatMessageItem o11 = self.inbox[i];
						stream.writeShort(1);
						serializer.getStructureSerializer<ChatMessageItem, ChatMessageItem>().serializeStructure(o11, stream);
					}
				}
			}
			int n12 = (self.chests != null) ? self.chests.Length : 0;
			stream.writeShort(((short)n12));
			if (n12 > 0)
			{
				{
					for (int i = 0; i < n12; i++)
					{
						// Unlike the arrays above, chests checks each element: a null entry
						// becomes flag 0 with no body and is read back as a null slot.
						ChestHeader o13 = self.chests[i];
						if (o13 == null)
						{
							stream.writeShort(0);
						}
						else
						{
							stream.writeShort(1);
							serializer.getStructureSerializer<ChestHeader, ChestHeader>().serializeStructure(o13, stream);
						}
					}
				}
			}
			// The trailing scalars have fixed sizes: int endSeasonTime, one byte renameAct, short
			// battleState and long battleId. sessionKey and authKey use the library's writeUTF
			// encoding.
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);
			stream.writeInt(self.endSeasonTime);
			stream.writeByte(self.renameAct);
			stream.writeShort(self.battleState);
			stream.writeLong(self.battleId);
			// dailyItems always gets flag 1 and goes straight to its structure serializer.
			stream.writeShort(1);
			serializer.getStructureSerializer<DailyItemsStructure, DailyItemsStructure>().serializeStructure(self.dailyItems, stream);
			BinarySerializeUtils.writeUTF(stream, self.authKey);
			// The body length excludes the 7 reserved bytes: with c1 = 200 and the writer ending
			// at 1207, it is 1207 - 200 - 7 = 1000.
			int commandLength = stream.writerIndex() - c1 - 7;
			// The end is marked before jumping back to c1, so resetWriterIndex can put the writer
			// past the body again after writeHeader fills the gap. Without the reset, the next
			// write would land inside the body.
			stream.markWriterIndex();
			stream.writerIndex(c1);
			BinaryCommandHeaderUtils.writeHeader(stream, (int)(short)10003, commandLength);
			stream.resetWriterIndex();
		}
		
		/// <summary>
		/// Reads a body in exactly the order serializeCommand writes it, starting at the reader
		/// index. If any read or nested decode throws, it returns null instead.
		/// </summary>
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			ReenterAccount self = new ReenterAccount();
			stream.markReaderIndex();
			try
			{
				self.userProfileStructure = (stream.readShort() != 0) ? ((UserProfileStructure)serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().deserializeStructureAndConvert(stream)) : null;

				// The count is read unsigned to match the 16-bit count written above, and it sizes
				// the array before any element is read.
				int loginAwards_arrayPrefix = stream.readUnsignedShort();
				LoginAwardStructure[] loginAwards_array = new LoginAwardStructure[loginAwards_arrayPrefix];
				for (int loginAwards_i = 0; loginAwards_i < loginAwards_arrayPrefix; loginAwards_i++)
				{
					// Discards the presence flag written before every element.
					stream.readShort();
					loginAwards_array[loginAwards_i] = (LoginAwardStructure)serializer.getStructureSerializer<LoginAwardStructure, LoginAwardStructure>().deserializeStructureAndConvert(stream);
				}
				self.loginAwards = loginAwards_array;

				self.serverTime = stream.readInt();

				int attacks_arrayPrefix = stream.readUnsignedShort();
				BattleInfo[] attacks_array = new BattleInfo[attacks_arrayPrefix];
				for (int attacks_i = 0; attacks_i < attacks_arrayPrefix; attacks_i++)
				{
					stream.readShort();
					attacks_array[attacks_i] = (BattleInfo)serializer.getStructureSerializer<BattleInfo, BattleInfo>().deserializeStructureAndConvert(stream);
				}
				self.attacks = attacks_array;

				int invites_arrayPrefix = stream.readUnsignedShort();
				InviteStructure[] invites_array = new InviteStructure[invites_arrayPrefix];
				for (int invites_i = 0; invites_i < invites_arrayPrefix; invites_i++)
				{
					stream.readShort();
					invites_array[invites_i] = (InviteStructure)serializer.getStructureSerializer<InviteStructure, InviteStructure>().deserializeStructureAndConvert(stream);
				}
				self.invites = invites_array;

				int chat_arrayPrefix = stream.readUnsignedShort();
				ChatMessageItem[] chat_array = new ChatMessageItem[chat_arrayPrefix];
				for (int chat_i = 0; chat_i < chat_arrayPrefix; chat_i++)
				{
					stream.readShort();
					chat_array[chat_i] = (ChatMessageItem)serializer.getStructureSerializer<ChatMessageItem, ChatMessageItem>().deserializeStructureAndConvert(stream);
				}
				self.chat = chat_array;

				int inbox_arrayPrefix = stream.readUnsignedShort();
				ChatMessageItem[] inbox_array = new ChatMessageItem[inbox_arrayPrefix];
				for (int inbox_i = 0; inbox_i < inbox_arrayPrefix; inbox_i++)
				{
					stream.readShort();
					inbox_array[inbox_i] = (ChatMessageItem)serializer.getStructureSerializer<ChatMessageItem, ChatMessageItem>().deserializeStructureAndConvert(stream);
				}
				self.inbox = inbox_array;

				int chests_arrayPrefix = stream.readUnsignedShort();
				ChestHeader[] chests_array = new ChestHeader[chests_arrayPrefix];
				for (int chests_i = 0; chests_i < chests_arrayPrefix; chests_i++)
				{
					// Here the flag decides: 0 leaves the slot null and reads nothing more for
					// that entry.
					chests_array[chests_i] = (stream.readShort() != 0) ? ((ChestHeader)serializer.getStructureSerializer<ChestHeader, ChestHeader>().deserializeStructureAndConvert(stream)) : null;
				}
				self.chests = chests_array;

				self.sessionKey = BinarySerializeUtils.readUTF(stream);
				self.endSeasonTime = stream.readInt();
				self.renameAct = stream.readByte();
				short battleState = stream.readShort();
				self.battleState = battleState;
				self.battleId = stream.readLong();

				stream.readShort();
				self.dailyItems = (DailyItemsStructure)serializer.getStructureSerializer<DailyItemsStructure, DailyItemsStructure>().deserializeStructureAndConvert(stream);
				self.authKey = BinarySerializeUtils.readUTF(stream);
				return self;
			}
			catch (Exception exc)
			{
				// Logs the exception and the partly filled object, then falls through to return
				// null. Fields after the failing one keep their defaults.
				logger.error("in deserialization: " + exc.ToString(), exc);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
