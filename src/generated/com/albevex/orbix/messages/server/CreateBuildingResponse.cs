/*
 * Holds the server's answer to CreateBuilding as a short status and an errors string with plain
 * get and set methods. The parameterless constructor leaves them at 0 and null, and ToString lists
 * both after a COMMAND entry naming this class.
 */
using Albevex.Common;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Ported.Netty;

//Generated JavaDoc comment
namespace generated.com.albevex.orbix.messages.server
{
    /// <summary>
	/// Комманда reponse на {@link com.albevex.orbix.messages.client.CreateBuilding}
	/// 
	/// 
	/// </summary>
    public class CreateBuildingResponse : BasicCommand
    {
        public short status;
        /// <summary>
        /// Stays null when no errors value is assigned.
        /// </summary>
        public string errors;

        public CreateBuildingResponse()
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
            return "{\"COMMAND\": \"CreateBuildingResponse\", \"status\": " + BinarySerializeUtils.toString(status) + ", \"errors\": " + BinarySerializeUtils.toString(errors) + "}";
        }

    }
}
