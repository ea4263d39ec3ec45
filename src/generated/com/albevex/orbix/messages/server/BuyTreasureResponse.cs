/*
 * Message holding a status short, an error string, an int array of resources and an int gem value.
 * The accessors read and assign the public fields directly, so the array is shared, not copied.
 */
using System;using System.Collections.Generic;using System.Text;
using Albevex.Serialization;
using Albevex.Common;using Albevex.Ported.Netty;using generated.com.albevex.orbix.messages.server;
namespace generated.com.albevex.orbix.messages.server{
public class BuyTreasureResponse : BasicCommand {
	public  short            status;
	public  string           errors;
	public  int[]            resources;
	public  int              gem;
	
	public BuyTreasureResponse() {
	} 		  

	public short getStatus() { 
		return status; 
	}
	
	public void setStatus(short status) { 
		this.status = status; 
	}

	public string getErrors() { 
		return errors; 
	}
	
	public void setErrors(string errors) { 
		this.errors = errors; 
	}

	public int[] getResources() { 
		return resources; 
	}
	
	public void setResources(int[] resources) { 
		this.resources = resources; 
	}

	public int getGem() { 
		return gem; 
	}
	
	public void setGem(int gem) { 
		this.gem = gem; 
	}


	/// <summary>
	/// JSON-shaped text in which the array goes through arrayToString, while gem is appended as a
	/// plain number.
	/// </summary>
	override public string ToString()	{
		return "{" +
"\"COMMAND\": \"BuyTreasureResponse\"" +
", \"status\": " + BinarySerializeUtils.toString((object)status) + 
", \"errors\": " + BinarySerializeUtils.toString(errors) + 
", \"resources\": " + BinarySerializeUtils.arrayToString(resources) + 
", \"gem\": " + gem + 
"}";
	}
}
}
