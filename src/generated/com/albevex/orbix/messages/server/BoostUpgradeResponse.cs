/*
 * Carries a status short and an error string in public fields, and the accessors add no checks or
 * conversions.
 */
using System;using System.Collections.Generic;using System.Text;
using Albevex.Serialization;
using Albevex.Common;using Albevex.Ported.Netty;using generated.com.albevex.orbix.messages.server;
namespace generated.com.albevex.orbix.messages.server{
public class BoostUpgradeResponse : BasicCommand {
	public  short            status;
	public  string           errors;
	
	public BoostUpgradeResponse() {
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
	/// Rendered as JSON-shaped text starting with the command name, which is what gets logged when
	/// the serializer fails partway through a read.
	/// </summary>
	override public string ToString()	{
		return "{" +
"\"COMMAND\": \"BoostUpgradeResponse\"" +
", \"status\": " + BinarySerializeUtils.toString((object)status) + 
", \"errors\": " + BinarySerializeUtils.toString(errors) + 
"}";
	}
}
}
