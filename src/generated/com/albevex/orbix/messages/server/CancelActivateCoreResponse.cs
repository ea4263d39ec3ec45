/*
 * Holds the server's reply to a CancelActivateCore request: a short status and an errors string.
 * Both stay 0 and null until set, since the constructor assigns nothing. The accessors only read
 * and write these public fields, and ToString renders both as JSON-style text.
 */
using Albevex.Common;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Ported.Netty;

//Generated JavaDoc comment
namespace generated.com.albevex.orbix.messages.server
{
    /// <summary>
	/// Комманда reponse на {@link com.albevex.orbix.messages.client.CancelActivateCore}
	/// 
	/// 
	/// </summary>
    public class CancelActivateCoreResponse : BasicCommand
    {
        public short status;
        public string errors;

        public CancelActivateCoreResponse()
        {
        }

        public short getStatus()
        {
            return status;
        }

        public void setStatus(short status)
        {
            this.status = status;
        }

        public string getErrors()
        {
            return errors;
        }

        public void setErrors(string errors)
        {
            this.errors = errors;
        }

        override public string ToString()
        {
            // COMMAND holds the class name, so the text shows which message it is.
            return "{\"COMMAND\": \"CancelActivateCoreResponse\", \"status\": " + BinarySerializeUtils.toString(status) + ", \"errors\": " + BinarySerializeUtils.toString(errors) + "}";
        }

    }
}
