/*
 * Stores the server's reply to CancelUpgradeSpell as a short status plus an errors string, both
 * public. The setters overwrite without validation, the getters return the stored values directly,
 * and ToString formats them under fixed keys.
 */
using Albevex.Common;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Ported.Netty;

//Generated JavaDoc comment
namespace generated.com.albevex.orbix.messages.server
{
    /// <summary>
	/// Комманда reponse на {@link com.albevex.orbix.messages.client.CancelUpgradeSpell}
	/// 
	/// 
	/// </summary>
    public class CancelUpgradeSpellResponse : BasicCommand
    {
        /// <summary>
        /// Starts at 0 because the constructor does not assign it.
        /// </summary>
        public short status;
        public string errors;

        public CancelUpgradeSpellResponse()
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
            return "{\"COMMAND\": \"CancelUpgradeSpellResponse\", \"status\": " + BinarySerializeUtils.toString(status) + ", \"errors\": " + BinarySerializeUtils.toString(errors) + "}";
        }

    }
}
