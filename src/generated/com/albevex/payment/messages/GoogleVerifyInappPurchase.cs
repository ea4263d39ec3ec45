/*
 * Holds a product id, a purchase token and a session key as strings, sent as command 301 by
 * GoogleVerifyInappPurchaseBinarySerializer. Any of them may be null here, and how a null is
 * encoded is left to BinarySerializeUtils.writeUTF.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;

namespace generated.com.albevex.payment.messages
{
	public class GoogleVerifyInappPurchase : BasicCommand {
		public System.String productId;
		public System.String purchaseToken;
		public System.String sessionKey;

		public GoogleVerifyInappPurchase() {
		}

		public System.String getProductId() {
			return productId;
		}

		public void setProductId(System.String productId) {
			this.productId = productId;
		}

		public System.String getPurchaseToken() {
			return purchaseToken;
		}

		public void setPurchaseToken(System.String purchaseToken) {
			this.purchaseToken = purchaseToken;
		}

		public System.String getSessionKey() {
			return sessionKey;
		}

		public void setSessionKey(System.String sessionKey) {
			this.sessionKey = sessionKey;
		}

		/// <summary>
		/// Each string is formatted by BinarySerializeUtils.toString; the deserializer logs this
		/// text when a read fails.
		/// </summary>
		public override System.String ToString() {			
			return "{\"COMMAND\": \"GoogleVerifyInappPurchase\", \"productId\": " + BinarySerializeUtils.toString(productId) + ", \"purchaseToken\": " + BinarySerializeUtils.toString(purchaseToken) + ", \"sessionKey\": " + BinarySerializeUtils.toString(sessionKey) + "}";
		}
	}
}
