/*
 * One player's battle state as a nested block: a request id, a player number, a final flag, int
 * points, looted resource structures and a byte hash. PvpBattleStatusStructureBinarySerializer
 * writes these fields in declaration order. The class only stores them and prints them as text.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PvpBattleStatusStructure : BasicStructure {
		public System.Int32 requestId;
		public System.Byte playerNum;
		/// <summary>
		/// On the wire this is one byte, 0xFF for true and 0x00 for false; on read, any nonzero
		/// byte counts as true.
		/// </summary>
		public bool isFinal;
		/// <summary>
		/// Each point takes 4 bytes; a null array is written as count 0 and read back as an empty
		/// array.
		/// </summary>
		public System.Int32[] points;
		/// <summary>
		/// Each element is written as a marker short followed by its own nested structure; a null
		/// array comes back empty.
		/// </summary>
		public generated.com.albevex.orbix.messages.structures.ResourcesStructure[] lootedResources;
		/// <summary>
		/// Written as a 16-bit count and raw bytes, so the hash can hold at most 65535 bytes.
		/// </summary>
		public System.Byte[] hash;

		public PvpBattleStatusStructure() {
		}

		public System.Int32 getRequestId() {
			return requestId;
		}

		public void setRequestId(System.Int32 requestId) {
			this.requestId = requestId;
		}

		public System.Byte getPlayerNum() {
			return playerNum;
		}

		public void setPlayerNum(System.Byte playerNum) {
			this.playerNum = playerNum;
		}

		public bool isIsFinal() {
			return isFinal;
		}

		public void setIsFinal(bool isFinal) {
			this.isFinal = isFinal;
		}

		public System.Int32[] getPoints() {
			return points;
		}

		public void setPoints(System.Int32[] points) {
			this.points = points;
		}

		public generated.com.albevex.orbix.messages.structures.ResourcesStructure[] getLootedResources() {
			return lootedResources;
		}

		public void setLootedResources(generated.com.albevex.orbix.messages.structures.ResourcesStructure[] lootedResources) {
			this.lootedResources = lootedResources;
		}

		public System.Byte[] getHash() {
			return hash;
		}

		public void setHash(System.Byte[] hash) {
			this.hash = hash;
		}

		/// <summary>
		/// The casts to Int32[], object[] and byte[] pick the arrayToString overload that matches
		/// each array's element type.
		/// </summary>
		public override System.String ToString() {			
			return "{\"requestId\": " + requestId + ", \"playerNum\": " + playerNum + ", \"isFinal\": " + isFinal + ", \"points\": " + BinarySerializeUtils.arrayToString((Int32[])points) + ", \"lootedResources\": " + BinarySerializeUtils.arrayToString((object[])lootedResources) + ", \"hash\": " + BinarySerializeUtils.arrayToString((byte[])hash) + "}";
		}
	}
}
