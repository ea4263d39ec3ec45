/*
 * Represents the server's response to CancelUpgradeBuilding, carrying a short status and an errors
 * string. Nothing is set at construction, so a fresh instance reports status 0 and null errors
 * until setStatus and setErrors, or direct field writes, fill them in.
 */
using Albevex.Common;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Ported.Netty;

//Generated JavaDoc comment
namespace generated.com.albevex.orbix.messages.server
{
    /// <summary>
	/// Комманда reponse на {@link com.albevex.orbix.messages.client.CancelUpgradeBuilding}
	/// 
	/// 
	/// </summary>
    public class CancelUpgradeBuildingResponse : BasicCommand
    {
        public short status;
        public string errors;

        public CancelUpgradeBuildingResponse()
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
            // Output keeps the order COMMAND, status, errors, with the class name hard-coded as
            // the COMMAND value.
            return "{\"COMMAND\": \"CancelUpgradeBuildingResponse\", \"status\": " + BinarySerializeUtils.toString(status) + ", \"errors\": " + BinarySerializeUtils.toString(errors) + "}";
        }

    }
}
