/*
 * Holds the data of one battle: its type and id, start and finish times, participant profiles, a
 * seed, several arrays and a flag. BattleStructureBinarySerializer writes the fields in exactly
 * the order they are declared here, with each array preceded by a 16-bit count. After
 * deserialization every array field is non-null and possibly empty, even if it was null when sent.
 * ToString renders the fields as JSON-like text for logs and formats arrays through
 * BinarySerializeUtils.arrayToString.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.model
{
	
	
	
	
	
	public class BattleStructure : BasicStructure {
		public short battleType;
		
		public long battleId;
		
		/// <summary>
		/// Both times are written as 64-bit longs.
		/// </summary>
		public long startBattleTime;
		
		public long finishBattleTime;
		
		/// <summary>
		/// Each participant is sent as a nested structure preceded by a 16-bit marker, through the
		/// serializer registered for PvpProfileStructure.
		/// </summary>
		public PvpProfileStructure[] participants;
		
		/// <summary>
		/// Sent as a 32-bit int between participants and miningCamps.
		/// </summary>
		public int seed;
		
		/// <summary>
		/// Plain shorts on the wire, with no per-element marker, unlike the structure arrays.
		/// </summary>
		public short[] miningCamps;
		
		/// <summary>
		/// Tacts and status entries come from the battle server and client message namespaces, and
		/// each is serialized as a nested structure with a marker.
		/// </summary>
		public generated.com.albevex.pvp.messages.battle.server.PvpTactStructure[] battleTacts;
		
		public generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure[] battleStatusList;
		
		/// <summary>
		/// ToString declares a local also named result, so inside it this field is reached only as
		/// this.result.
		/// </summary>
		public short[] result;

            /// <summary>
            /// содержит ли бой статус игрока, который не знает о бое
            /// </summary>
            public bool hasNonMatchedBattleStatus;

		#region Constructors

		
		public BattleStructure() {
		}

		#endregion

		#region Accessor methods
		public short getBattleType() {
			return this.battleType;
		}
		
		public void setBattleType(short battleType) {
			this.battleType = battleType;
		}
		
		public long getBattleId() {
			return this.battleId;
		}
		
		public void setBattleId(long battleId) {
			this.battleId = battleId;
		}
		
		public long getStartBattleTime() {
			return this.startBattleTime;
		}
		
		public void setStartBattleTime(long startBattleTime) {
			this.startBattleTime = startBattleTime;
		}
		
		public long getFinishBattleTime() {
			return this.finishBattleTime;
		}
		
		public void setFinishBattleTime(long finishBattleTime) {
			this.finishBattleTime = finishBattleTime;
		}
		
		public generated.com.albevex.pvp.model.PvpProfileStructure[] getParticipants() {
			return this.participants;
		}
		
		public void setParticipants(generated.com.albevex.pvp.model.PvpProfileStructure[] participants) {
			this.participants = participants;
		}
		
		public int getSeed() {
			return this.seed;
		}
		
		public void setSeed(int seed) {
			this.seed = seed;
		}
		
		public short[] getMiningCamps() {
			return this.miningCamps;
		}
		
		public void setMiningCamps(short[] miningCamps) {
			this.miningCamps = miningCamps;
		}
		
		public generated.com.albevex.pvp.messages.battle.server.PvpTactStructure[] getBattleTacts() {
			return this.battleTacts;
		}
		
		public void setBattleTacts(generated.com.albevex.pvp.messages.battle.server.PvpTactStructure[] battleTacts) {
			this.battleTacts = battleTacts;
		}
		
		public generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure[] getBattleStatusList() {
			return this.battleStatusList;
		}
		
		public void setBattleStatusList(generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure[] battleStatusList) {
			this.battleStatusList = battleStatusList;
		}
		
		public short[] getResult() {
			return this.result;
		}
		
		public void setResult(short[] result) {
			this.result = result;
		}
		
		public bool isHasNonMatchedBattleStatus() {
			return this.hasNonMatchedBattleStatus;
		}
		
		public void setHasNonMatchedBattleStatus(bool hasNonMatchedBattleStatus) {
			this.hasNonMatchedBattleStatus = hasNonMatchedBattleStatus;
		}
		
		#endregion

		#region Override methods
		/// <summary>
		/// The flag prints as True or False, the .NET spelling, not the lowercase JSON form.
		/// </summary>
		public override string ToString() {
			String result = ((("{\"battleType\": " + Albevex.Serialization.BinarySerializeUtils.toString(this.battleType)) 
						+ (", \"battleId\": " + (this.battleId 
						+ (", \"startBattleTime\": " + (this.startBattleTime 
						+ (", \"finishBattleTime\": " + (this.finishBattleTime 
						+ (", \"participants\": " + (Albevex.Serialization.BinarySerializeUtils.arrayToString(this.participants) 
						+ (", \"seed\": " + (this.seed 
						+ (", \"miningCamps\": " + (Albevex.Serialization.BinarySerializeUtils.arrayToString(this.miningCamps) 
						+ (", \"battleTacts\": " + (Albevex.Serialization.BinarySerializeUtils.arrayToString(this.battleTacts) 
						+ (", \"battleStatusList\": " + (Albevex.Serialization.BinarySerializeUtils.arrayToString(this.battleStatusList) 
						+ (", \"result\": " + (Albevex.Serialization.BinarySerializeUtils.arrayToString(this.result) 
						+ (", \"hasNonMatchedBattleStatus\": " + (this.hasNonMatchedBattleStatus + "}"))))))))))))))))))))));
			return result;
		}
		#endregion
		
	}
}
