/*
 * Carries a receipt as raw bytes, together with a session key, as command 300, which
 * AppleVerifyReceiptBinarySerializer writes and reads; the class only stores and prints the
 * values.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;

namespace generated.com.albevex.payment.messages
{
	public class AppleVerifyReceipt : BasicCommand {
		/// <summary>
		/// Null and empty are both written as length 0 and come back as an empty array, not null.
		/// </summary>
		public byte[] receiptData;
		public System.String sessionKey;

		public AppleVerifyReceipt() {
		}

		public byte[] getReceiptData() {
			return receiptData;
		}

		public void setReceiptData(byte[] receiptData) {
			this.receiptData = receiptData;
		}

		public System.String getSessionKey() {
			return sessionKey;
		}

		public void setSessionKey(System.String sessionKey) {
			this.sessionKey = sessionKey;
		}

		public override System.String ToString() {			
			return "{\"COMMAND\": \"AppleVerifyReceipt\", \"receiptData\": " + BinarySerializeUtils.arrayToString((byte[])receiptData) + ", \"sessionKey\": " + BinarySerializeUtils.toString(sessionKey) + "}";
		}
	}
}
