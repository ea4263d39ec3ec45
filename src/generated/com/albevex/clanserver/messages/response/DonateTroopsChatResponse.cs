/*
 * Answer to a troop donation in chat holding only a short service result code. ToString renders it
 * as a JSON-like string.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class DonateTroopsChatResponse : BasicCommand {
		public short serviceResult;
		
		public DonateTroopsChatResponse() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		override public String ToString() {
			return "{\"COMMAND\": \"" + "DonateTroopsChatResponse" + "\", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + "}";
		}
	}
}
