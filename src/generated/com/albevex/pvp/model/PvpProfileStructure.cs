/*
 * Carries one player's PvP profile: platform id, profile id, name, integer gem, cups and
 * experience values, a resources array and a nested Planet structure from the orbix structures
 * namespace. PvpProfileStructureBinarySerializer sends the fields in this declared order. ToString
 * renders them as JSON-like log text.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.model
{
	
	
	
	
	
	public class PvpProfileStructure : BasicStructure {
		/// <summary>
		/// Written as one byte, the only field smaller than an int; profileId, gem, cups and
		/// experience are 32-bit ints.
		/// </summary>
		public byte platformId;
		
		public int profileId;
		
		public string name;
		
		public int gem;
		
		public int cups;
		
		public int experience;
		
		/// <summary>
		/// Sent as a 16-bit count followed by 32-bit ints. Comes back as an empty array, not null,
		/// when the sender had null or no items.
		/// </summary>
		public int[] resources;
		
		/// <summary>
		/// Serialized as a nested structure preceded by a 16-bit marker, through the serializer
		/// that the shared BinarySerializer holds for Planet.
		/// </summary>
		public generated.com.albevex.orbix.messages.structures.Planet planet;

		#region Constructors

		
		public PvpProfileStructure() {
		}

		#endregion

		#region Accessor methods
		public byte getPlatformId() {
			return this.platformId;
		}
		
		public void setPlatformId(byte platformId) {
			this.platformId = platformId;
		}
		
		public int getProfileId() {
			return this.profileId;
		}
		
		public void setProfileId(int profileId) {
			this.profileId = profileId;
		}
		
		public string getName() {
			return this.name;
		}
		
		public void setName(string name) {
			this.name = name;
		}
		
		public int getGem() {
			return this.gem;
		}
		
		public void setGem(int gem) {
			this.gem = gem;
		}
		
		public int getCups() {
			return this.cups;
		}
		
		public void setCups(int cups) {
			this.cups = cups;
		}
		
		public int getExperience() {
			return this.experience;
		}
		
		public void setExperience(int experience) {
			this.experience = experience;
		}
		
		public int[] getResources() {
			return this.resources;
		}
		
		public void setResources(int[] resources) {
			this.resources = resources;
		}
		
		public generated.com.albevex.orbix.messages.structures.Planet getPlanet() {
			return this.planet;
		}
		
		public void setPlanet(generated.com.albevex.orbix.messages.structures.Planet planet) {
			this.planet = planet;
		}
		
		#endregion

		#region Override methods
		public override string ToString() {
			String result = ((("{\"platformId\": " + this.platformId) 
						+ (", \"profileId\": " + (this.profileId 
						+ (", \"name\": " + (Albevex.Serialization.BinarySerializeUtils.toString(this.name) 
						+ (", \"gem\": " + (this.gem 
						+ (", \"cups\": " + (this.cups 
						+ (", \"experience\": " + (this.experience 
						+ (", \"resources\": " + (Albevex.Serialization.BinarySerializeUtils.arrayToString(this.resources) 
						+ (", \"planet\": " + (Albevex.Serialization.BinarySerializeUtils.toString(this.planet) + "}"))))))))))))))));
			return result;
		}
		#endregion
		
	}
}
