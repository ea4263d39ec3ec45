/*
 * Answer to a join confirmation holding just a short service result code. ToString renders it as a
 * JSON-like string.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class ConfirmJoinResponse : BasicCommand {
		public short serviceResult;
		
		public ConfirmJoinResponse() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		override public String ToString() {
			return "{\"COMMAND\": \"" + "ConfirmJoinResponse" + "\", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + "}";
		}
	}
}
