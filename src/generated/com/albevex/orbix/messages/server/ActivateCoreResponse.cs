/*
 * Plain message holding a status short, an error string and a byte array. Its getters and setters
 * only read or assign the public fields, so the array is shared rather than copied.
 */
using System;using System.Collections.Generic;using System.Text;
using Albevex.Serialization;
using Albevex.Common;using Albevex.Ported.Netty;using generated.com.albevex.orbix.messages.server;
namespace generated.com.albevex.orbix.messages.server{
public class ActivateCoreResponse : BasicCommand {
	public  short            status;
	public  string           errors;
	public  byte[]           newSourcePositions;
	
	public ActivateCoreResponse() {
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

	public byte[] getNewSourcePositions() { 
		return newSourcePositions; 
	}
	
	public void setNewSourcePositions(byte[] newSourcePositions) { 
		this.newSourcePositions = newSourcePositions; 
	}


	/// <summary>
	/// Produces JSON-shaped text naming the command, which the serializer's error log uses to show
	/// a partly read message.
	/// </summary>
	override public string ToString()	{
		return "{" +
"\"COMMAND\": \"ActivateCoreResponse\"" +
", \"status\": " + BinarySerializeUtils.toString((object)status) + 
", \"errors\": " + BinarySerializeUtils.toString(errors) + 
", \"newSourcePositions\": " + BinarySerializeUtils.arrayToString(newSourcePositions) + 
"}";
	}
}
}
