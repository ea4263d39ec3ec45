/*
 * Carries the answer to a boost-donate request: a short service result code and an int cost. Its
 * ToString builds a JSON-like string, and the paired serializer's error log uses that string.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class BoostDonateTroopsChatResponse : BasicCommand {
		public short serviceResult;
		
		public int cost;
		
		public BoostDonateTroopsChatResponse() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		public int getCost() {
			return cost;
		}
		
		public void setCost(int cost) {
			this.cost = cost;
		}
		
		override public String ToString() {
			return "{\"COMMAND\": \""+"BoostDonateTroopsChatResponse"+"\", \"serviceResult\": "+ BinarySerializeUtils.toString(serviceResult) + ", \"cost\": "+ cost + "}";
		}
	}
}
