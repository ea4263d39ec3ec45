/*
 * Answer to expelling a member. It carries a short service result plus the expelled player's short
 * socialId and int profileId. ToString prints all three in a JSON-like string.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class ExpelFromClanResponse : BasicCommand {
		public short serviceResult;
		
		/// <summary>
		/// 2 bytes on the wire, written right after serviceResult.
		/// </summary>
		public short socialId;
		
		/// <summary>
		/// 4 bytes on the wire, written last.
		/// </summary>
		public int profileId;
		
		public ExpelFromClanResponse() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		public short getSocialId() {
			return socialId;
		}
		
		public void setSocialId(short socialId) {
			this.socialId = socialId;
		}
		
		public int getProfileId() {
			return profileId;
		}
		
		public void setProfileId(int profileId) {
			this.profileId = profileId;
		}
		
		override public String ToString() {
			return "{\"COMMAND\": \"" + "ExpelFromClanResponse" + "\", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + ", \"socialId\": " + socialId + ", \"profileId\": " + profileId + "}";
		}
	}
}
