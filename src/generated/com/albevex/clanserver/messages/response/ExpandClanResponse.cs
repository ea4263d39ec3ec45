/*
 * Answer to a clan expansion: a short service result plus an int level. ToString renders both
 * fields in a JSON-like string.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class ExpandClanResponse : BasicCommand {
		public short serviceResult;
		
		public int level;
		
		public ExpandClanResponse() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		public int getLevel() {
			return level;
		}
		
		public void setLevel(int level) {
			this.level = level;
		}
		
		override public String ToString() {
			return "{\"COMMAND\": \"" + "ExpandClanResponse" + "\", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + ", \"level\": " + level + "}";
		}
	}
}
