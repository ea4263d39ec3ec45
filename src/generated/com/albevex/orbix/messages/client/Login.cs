/*
 * Carries the login request: profile id, platform code, auth key, client version, a list of string
 * parameters, a language code and an optional last-battle PVP result. Serializing writes these in
 * that exact order behind a 7-byte header slot, then rewinds to fill the header with the measured
 * body length. Deserializing reads them back in the same order. The parameter list has a 16-bit
 * count and the optional structure has a 16-bit presence marker, so a null array comes back empty
 * while a null structure comes back null.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class Login : BasicCommand
	{
		public int profileId;
		public short platformId;
		/// <summary>
		/// Sent as written by writeUTF; only ToString masks it.
		/// </summary>
		public string authKey;
		public int version;
		/// <summary>
		/// May be null; a null array is sent as count 0 and read back as an empty array.
		/// </summary>
		public string[] parameters;
		public short lang;
		/// <summary>
		/// Optional; a short marker placed before the structure bytes tells whether it is present.
		/// </summary>
		public generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure lastBattleAttackResult;

		public Login(){}

		public int getProfileId()
		{
			return profileId;
		}

		public void setProfileId(int profileId)
		{
			this.profileId = profileId;
		}
		public short getPlatformId()
		{
			return platformId;
		}

		public void setPlatformId(short platformId)
		{
			this.platformId = platformId;
		}
		public string getAuthKey()
		{
			return authKey;
		}

		public void setAuthKey(string authKey)
		{
			this.authKey = authKey;
		}
		public int getVersion()
		{
			return version;
		}

		public void setVersion(int version)
		{
			this.version = version;
		}
		public string[] getParameters()
		{
			return parameters;
		}

		public void setParameters(string[] parameters)
		{
			this.parameters = parameters;
		}
		public short getLang()
		{
			return lang;
		}

		public void setLang(short lang)
		{
			this.lang = lang;
		}
		public generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure getLastBattleAttackResult()
		{
			return lastBattleAttackResult;
		}

		public void setLastBattleAttackResult(generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure lastBattleAttackResult)
		{
			this.lastBattleAttackResult = lastBattleAttackResult;
		}

		/// <summary>
		/// Replaces any non-null auth key with asterisks, so the dump in the deserializer's error
		/// log shows only whether a key was present.
		/// </summary>
		public override string ToString()
		{
			return "{\"COMMAND\": \"Login\", "
				+ "\"profileId\": " + profileId + ", "
				+ "\"platformId\": " + BinarySerializeUtils.toString(platformId) + ", "
				+ "\"authKey\": " + BinarySerializeUtils.toString(authKey != null ? "***" : null) + ", "
				+ "\"version\": " + version + ", "
				+ "\"parameters\": " + BinarySerializeUtils.arrayToString(parameters) + ", "
				+ "\"lang\": " + BinarySerializeUtils.toString(lang) + ", "
				+ "\"lastBattleAttackResult\": " + BinarySerializeUtils.toString(lastBattleAttackResult)
				+ "}";
		}
	}

	public partial class LoginBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public LoginBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			Login self = (Login) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			stream.writeInt(self.profileId);
			stream.writeShort(self.platformId);
			BinarySerializeUtils.writeUTF(stream, self.authKey);
			stream.writeInt(self.version);
			// The count is sent as 16 bits and read back unsigned, so values from 0 to 65535
			// round-trip. For example, 40000 masks to 0x9C40, casts to the short -25536, and
			// readUnsignedShort returns 40000 again.
			int parametersLength = (self.parameters != null) ? self.parameters.Length : 0;
			stream.writeShort((short)(parametersLength & 0xFFFF));
			if(parametersLength > 0)
			{
				// Each string is written with writeUTF in array order, and the reader rebuilds the
				// array in the same order.
				for(int i = 0; i < parametersLength; i++)
				{
					System.String _el = self.parameters[i];
					BinarySerializeUtils.writeUTF(stream, _el);
				}
			}
			stream.writeShort(self.lang);
			// When the result is present, marker 1 is followed by the structure; when it is
			// absent, only marker 0 is written. The body length differs by the size of the
			// structure.
			if(self.lastBattleAttackResult != null)
			{
				stream.writeShort(1);
				serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure,generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure>().serializeStructure(self.lastBattleAttackResult, stream);
			}
			else
				stream.writeShort(0);
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			Login result = new Login();
			stream.markReaderIndex();
			try
			{
				int profileId = stream.readInt();
				result.profileId = profileId;
				short platformId = stream.readShort();
				result.platformId = platformId;
				string authKey = BinarySerializeUtils.readUTF(stream);
				result.authKey = authKey;
				int version = stream.readInt();
				result.version = version;
				// Read as unsigned to undo the signed cast on the writing side.
				int parametersLength = stream.readUnsignedShort();
				string[] parameters = new string[parametersLength];
				for(int i = 0; i < parametersLength; i++)
				{
					parameters[i] = BinarySerializeUtils.readUTF(stream);
				}
				result.parameters = parameters;
				short lang = stream.readShort();
				result.lang = lang;
				// Any nonzero marker starts structure deserialization; 0 leaves the field null and
				// reads no further bytes.
				generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure lastBattleAttackResult = stream.readShort() != 0 ? (generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure)serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure,generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure>().deserializeStructureAndConvert(stream) : null;
				result.lastBattleAttackResult = lastBattleAttackResult;
				return result;
			}
			catch(Exception e)
			{
				// Any failed read, including one inside readUTF or the structure serializer, is
				// logged with the masked dump, and null is returned.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
