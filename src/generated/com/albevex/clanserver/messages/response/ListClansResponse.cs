/*
 * Answer to a clan listing: a short service result plus an array of ClanTO. Getters and setters
 * expose both fields. ToString renders the clans through BinarySerializeUtils.arrayToString in a
 * JSON-like string.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class ListClansResponse : BasicCommand {
		public short serviceResult;
		
		/// <summary>
		/// Null until set. A listing with no clans may be a null or an empty array, depending on
		/// how it was built.
		/// </summary>
		public generated.com.albevex.clanserver.messages.structures.ClanTO[] clans = null;
		
		public ListClansResponse() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		public generated.com.albevex.clanserver.messages.structures.ClanTO[] getClans() {
			return clans;
		}
		
		public void setClans(generated.com.albevex.clanserver.messages.structures.ClanTO[] clans) {
			this.clans = clans;
		}
		
		override public String ToString() {
			return "{\"COMMAND\": \"" + "ListClansResponse" + "\", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + ", \"clans\": "+ BinarySerializeUtils.arrayToString(clans) + "}";
		}
	}
}
