/*
 * Holds a battle-creation request: a profile id, a uid, a platform index, a main session key, a
 * main server id, a battle type and the int ids of the participants.
 * PvpCreateBattleRequestBinarySerializer sends these fields in declaration order with command id
 * 1001. The getters and setters only wrap the fields.
 */
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.handshake.client
{
	public class PvpCreateBattleRequest : BasicCommand
	{
		public int profileId;
		/// <summary>
		/// Обфусцированный код, идентифицирующий пользователя на стороне клиента
		/// </summary>
		public string uid;
		/// <summary>
		/// Platform, index must be conform to com.albevex.__main.common.messages.handshake.server.Platform#ordinal()
		/// </summary>
		public byte platformId;
		/// <summary>
		/// Основной сессионный ключ
		/// </summary>
		public string mainSessionKey;
		public short mainServerId;
		/// <summary>
		/// Идентификатор типа боя
		/// </summary>
		public short battleType;
		/// <summary>
		/// Each id goes out as a 4-byte int behind a 16-bit count. A null array is sent as an empty
		/// list.
		/// </summary>
		public int[] participants;

		public PvpCreateBattleRequest()
		{
		}

		public int getProfileId()
		{
			return profileId;
		}

		public void setProfileId(int profileId)
		{
			this.profileId = profileId;
		}

		public string getUid()
		{
			return uid;
		}

		public void setUid(string uid)
		{
			this.uid = uid;
		}

		public byte getPlatformId()
		{
			return platformId;
		}

		public void setPlatformId(byte platformId)
		{
			this.platformId = platformId;
		}

		public string getMainSessionKey()
		{
			return mainSessionKey;
		}

		public void setMainSessionKey(string mainSessionKey)
		{
			this.mainSessionKey = mainSessionKey;
		}

		public short getMainServerId()
		{
			return mainServerId;
		}

		public void setMainServerId(short mainServerId)
		{
			this.mainServerId = mainServerId;
		}

		public short getBattleType()
		{
			return battleType;
		}

		public void setBattleType(short battleType)
		{
			this.battleType = battleType;
		}

		public int[] getParticipants()
		{
			return participants;
		}

		public void setParticipants(int[] participants)
		{
			this.participants = participants;
		}

		public override string ToString()
		{
			// Builds log text in which the session key never appears: it prints *** when the key
			// is set and null when it is unset. The uid is printed as it is.
			return "{\"COMMAND\": \"PvpCreateBattleRequest\", \"profileId\": " + profileId + ", \"uid\": " + BinarySerializeUtils.toString(uid) + ", \"platformId\": " + platformId + ", \"mainSessionKey\": " + BinarySerializeUtils.toString(mainSessionKey != null ? "***" : null) + ", \"mainServerId\": " + mainServerId + ", \"battleType\": " + BinarySerializeUtils.toString(battleType) + ", \"participants\": " + BinarySerializeUtils.arrayToString(participants) + "}";
		}
	}
}
