/*
 * Answer to a clan invite. It carries a short service result, an int interopCode and an array of
 * InviteTO. Getters and setters expose each field. ToString shows all three in a JSON-like string,
 * with the array formatted through BinarySerializeUtils.arrayToString.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class InviteToClanResponse : BasicCommand {
		public short serviceResult;
		
		public int interopCode;
		
		/// <summary>
		/// Null until set. A null array is serialized as an empty list and read back as an empty
		/// array.
		/// </summary>
		public generated.com.albevex.clanserver.messages.structures.InviteTO[] invites = null;
		
		public InviteToClanResponse() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		public int getInteropCode() {
			return interopCode;
		}
		
		public void setInteropCode(int interopCode) {
			this.interopCode = interopCode;
		}
		
		public generated.com.albevex.clanserver.messages.structures.InviteTO[] getInvites() {
			return invites;
		}
		
		public void setInvites(generated.com.albevex.clanserver.messages.structures.InviteTO[] invites) {
			this.invites = invites;
		}
		
		override public String ToString() {
			return "{\"COMMAND\": \"" + "InviteToClanResponse" + "\", \"serviceResult\": "+ BinarySerializeUtils.toString(serviceResult) + ", \"interopCode\": " + interopCode + ", \"invites\": "+ BinarySerializeUtils.arrayToString(invites) + "}";
		}
	}
}
