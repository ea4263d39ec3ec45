/*
 * Serializes SelectWeapon as a header carrying 128 and the payload length, followed by layer,
 * sectorId and weaponId as one byte each; deserializeCommand reads the three bytes back in the
 * same order.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class SelectWeaponBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public SelectWeaponBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			SelectWeapon selectWeapon = (SelectWeapon)objSelf;
			int num = stream.writerIndex();
			// Reserves 7 bytes for the header; it is filled in after the payload so its length
			// field is correct.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			stream.writeByte(selectWeapon.layer);
			stream.writeByte(selectWeapon.sectorId);
			stream.writeByte(selectWeapon.weaponId);
			// Example: starting at index 0, three bytes end at 10, so 10 - 0 - 7 = 3.
			int num2 = stream.writerIndex() - num - 7;
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)128, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			SelectWeapon selectWeapon = new SelectWeapon();
			stream.markReaderIndex();
			try
			{
				byte value = stream.readByte();
				selectWeapon.layer = value;
				selectWeapon.sectorId = stream.readByte();
				selectWeapon.weaponId = stream.readByte();
				return selectWeapon;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + selectWeapon);
			}
			return null;
		}
	}
}
