/*
 * Carries the outcome of a payment check as a command with two 16-bit codes, an int count, a
 * session key and a transaction id, sent as command 304 by VerifyPaymentResultBinarySerializer.
 * The class only stores and prints the values, and it does not define what the codes mean.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;

namespace generated.com.albevex.payment.messages
{
	public class VerifyPaymentResult : BasicCommand {
		/// <summary>
		/// orderType and result are signed 16-bit values and take exactly 2 bytes each on the wire.
		/// </summary>
		public System.Int16 orderType;
		public int count;
		public System.String sessionKey;
		public System.Int16 result;
		public System.String transactionId;

		public VerifyPaymentResult() {
		}

		public System.Int16 getOrderType() {
			return orderType;
		}

		public void setOrderType(System.Int16 orderType) {
			this.orderType = orderType;
		}

		public int getCount() {
			return count;
		}

		public void setCount(int count) {
			this.count = count;
		}

		public System.String getSessionKey() {
			return sessionKey;
		}

		public void setSessionKey(System.String sessionKey) {
			this.sessionKey = sessionKey;
		}

		public System.Int16 getResult() {
			return result;
		}

		public void setResult(System.Int16 result) {
			this.result = result;
		}

		public System.String getTransactionId() {
			return transactionId;
		}

		public void setTransactionId(System.String transactionId) {
			this.transactionId = transactionId;
		}

		public override System.String ToString() {			
			// The Int16 fields are boxed to object before being passed to
			// BinarySerializeUtils.toString, while count is appended directly as decimal text.
			return "{\"COMMAND\": \"VerifyPaymentResult\", \"orderType\": " + BinarySerializeUtils.toString((object)orderType) + ", \"count\": " + count + ", \"sessionKey\": " + BinarySerializeUtils.toString(sessionKey) + ", \"result\": " + BinarySerializeUtils.toString((object)result) + ", \"transactionId\": " + BinarySerializeUtils.toString(transactionId) + "}";
		}
	}
}
