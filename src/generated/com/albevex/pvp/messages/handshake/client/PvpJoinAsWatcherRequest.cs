/*
 * Holds a profile id, uid, platform index, main session key and main server id, the same identity
 * fields that PvpCreateBattleRequest carries, plus the id of one battle.
 * PvpJoinAsWatcherRequestBinarySerializer sends them in declaration order with command id 1028.
 * The getters and setters only wrap the fields.
 */
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.handshake.client
{
	public class PvpJoinAsWatcherRequest : BasicCommand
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
		/// Sent last, as 8 bytes after mainServerId.
		/// </summary>
		public long battleId;

		public PvpJoinAsWatcherRequest()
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

		public long getBattleId()
		{
			return battleId;
		}

		public void setBattleId(long battleId)
		{
			this.battleId = battleId;
		}

		public override string ToString()
		{
			// Replaces the session key with *** when it is set and prints null when it is unset.
			// The uid is printed as it is.
			return "{\"COMMAND\": \"PvpJoinAsWatcherRequest\", \"profileId\": " + profileId + ", \"uid\": " + BinarySerializeUtils.toString(uid) + ", \"platformId\": " + platformId + ", \"mainSessionKey\": " + BinarySerializeUtils.toString(mainSessionKey != null ? "***" : null) + ", \"mainServerId\": " + mainServerId + ", \"battleId\": " + battleId + "}";
		}
	}
}
