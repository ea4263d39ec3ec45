/*
 * Answer to a clan summary request: a short service result plus one nested ClanTO. Getters and
 * setters expose both fields. ToString formats the clan through BinarySerializeUtils in a
 * JSON-like string.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class ClanSummaryResponse : BasicCommand {
		public short serviceResult;
		
		/// <summary>
		/// Null until it is set or filled in by deserialization.
		/// </summary>
		public generated.com.albevex.clanserver.messages.structures.ClanTO clan = null;
		
		public ClanSummaryResponse() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		public generated.com.albevex.clanserver.messages.structures.ClanTO getClan() {
			return clan;
		}
		
		public void setClan(generated.com.albevex.clanserver.messages.structures.ClanTO clan) {
			this.clan = clan;
		}
		
		override public String ToString() {
			return "{\"COMMAND\": \"" + "ClanSummaryResponse" + "\", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + ", \"clan\": "+ BinarySerializeUtils.toString(clan) + "}";
		}
	}
}
