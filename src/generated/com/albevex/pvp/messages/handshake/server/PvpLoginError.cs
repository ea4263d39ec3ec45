/*
 * Data object for the PvpLoginError command, holding a single 16-bit error code;
 * PvpLoginErrorBinarySerializer sends it under command id 2004.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.server
{
	
	
	
	
	
	public class PvpLoginError : BasicCommand {
		public short error;

		#region Constructors

		
		public PvpLoginError() {
		}

		#endregion

		#region Accessor methods
		public short getError() {
			return this.error;
		}
		
		public void setError(short error) {
			this.error = error;
		}
		
		#endregion

		#region Override methods
		/// <summary>
		/// Log text only; the code is formatted by BinarySerializeUtils.toString.
		/// </summary>
		public override string ToString() {
			String result = ((("{\"COMMAND\": \"PvpLoginError\", \"error\": " + Albevex.Serialization.BinarySerializeUtils.toString(this.error)) 
						+ "}"));
			return result;
		}
		#endregion
		
	}
}
