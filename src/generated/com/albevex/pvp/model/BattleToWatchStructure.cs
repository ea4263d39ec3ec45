/*
 * Describes a battle offered for watching: its id, a watcher count, a list of participant strings
 * and a start time. BattleToWatchStructureBinarySerializer sends these fields in the declared
 * order, and ToString gives JSON-like log text.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.model
{
	
	
	
	
	
	public class BattleToWatchStructure : BasicStructure {
		public long battleId;
		
		public int watchers;
		
		/// <summary>
		/// Sent as a 16-bit count followed by UTF strings with no per-item marker. After reading it
		/// is an empty array rather than null when the count is 0.
		/// </summary>
		public string[] participants;
		
		public long startBattleTime;

		#region Constructors

		
		public BattleToWatchStructure() {
		}

		#endregion

		#region Accessor methods
		public long getBattleId() {
			return this.battleId;
		}
		
		public void setBattleId(long battleId) {
			this.battleId = battleId;
		}
		
		public int getWatchers() {
			return this.watchers;
		}
		
		public void setWatchers(int watchers) {
			this.watchers = watchers;
		}
		
		public string[] getParticipants() {
			return this.participants;
		}
		
		public void setParticipants(string[] participants) {
			this.participants = participants;
		}
		
		public long getStartBattleTime() {
			return this.startBattleTime;
		}
		
		public void setStartBattleTime(long startBattleTime) {
			this.startBattleTime = startBattleTime;
		}
		
		#endregion

		#region Override methods
		public override string ToString() {
			String result = ((("{\"battleId\": " + this.battleId) 
						+ (", \"watchers\": " + (this.watchers 
						+ (", \"participants\": " + (Albevex.Serialization.BinarySerializeUtils.arrayToString(this.participants) 
						+ (", \"startBattleTime\": " + (this.startBattleTime + "}"))))))));
			return result;
		}
		#endregion
		
	}
}
