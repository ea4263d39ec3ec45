/*
 * Message holding a status short, an error string and an int array of resources. The getters and
 * setters read and assign the public fields directly, so callers share the array reference.
 */
using System;using System.Collections.Generic;using System.Text;
using Albevex.Serialization;
using Albevex.Common;using Albevex.Ported.Netty;using generated.com.albevex.orbix.messages.server;
namespace generated.com.albevex.orbix.messages.server{
public class BoostRemoveObstacleResponse : BasicCommand {
	public  short            status;
	public  string           errors;
	public  int[]            resources;
	
	public BoostRemoveObstacleResponse() {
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


	/// <summary>
	/// The resources array is rendered by arrayToString inside the JSON-shaped text that the
	/// serializer logs on a failed read.
	/// </summary>
	override public string ToString()	{
		return "{" +
"\"COMMAND\": \"BoostRemoveObstacleResponse\"" +
", \"status\": " + BinarySerializeUtils.toString((object)status) + 
", \"errors\": " + BinarySerializeUtils.toString(errors) + 
", \"resources\": " + BinarySerializeUtils.arrayToString(resources) + 
"}";
	}
}
}
