/*
 * Message holding only a status short and an error string, with getters and setters that read or
 * assign the public fields directly.
 */
using System;using System.Collections.Generic;using System.Text;
using Albevex.Serialization;
using Albevex.Common;using Albevex.Ported.Netty;using generated.com.albevex.orbix.messages.server;
namespace generated.com.albevex.orbix.messages.server{
public class BoostActivateCoreResponse : BasicCommand {
	public  short            status;
	public  string           errors;
	
	public BoostActivateCoreResponse() {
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


	/// <summary>
	/// Builds JSON-shaped text with the command name first, which the matching serializer logs when
	/// a read fails.
	/// </summary>
	override public string ToString()	{
		return "{" +
"\"COMMAND\": \"BoostActivateCoreResponse\"" +
", \"status\": " + BinarySerializeUtils.toString((object)status) + 
", \"errors\": " + BinarySerializeUtils.toString(errors) + 
"}";
	}
}
}
