/*
 * Answer to a clan info change that carries only a short service result code. ToString renders it
 * as a JSON-like string naming the command.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class ChangeClanInfoResponse : BasicCommand {
		public short serviceResult;
		
		public ChangeClanInfoResponse() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		override public String ToString() {
			return "{\"COMMAND\": \"" + "ChangeClanInfoResponse" + "\", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + "}";
		}
	}
}
