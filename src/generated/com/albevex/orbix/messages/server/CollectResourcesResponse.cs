/*
 * Carries the server's reply to CollectResources: a short status, an errors string and an int
 * array of resources. The fields start at 0, null and null, and the accessors read or assign them
 * directly.
 */
using Albevex.Common;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Ported.Netty;

//Generated JavaDoc comment
namespace generated.com.albevex.orbix.messages.server
{
    /// <summary>
	/// Комманда reponse на {@link com.albevex.orbix.messages.client.CollectResources}
	/// 
	/// 
	/// </summary>
    public class CollectResourcesResponse : BasicCommand
    {
        public short status;
        public string errors;
        public int[] resources;

        public CollectResourcesResponse()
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

        public int[] getResources()
        {
            return resources;
        }

        /// <summary>
        /// Stores the caller's array reference rather than a copy, so later changes to that array
        /// show through getResources.
        /// </summary>
        public void setResources(int[] resources)
        {
            this.resources = resources;
        }

        override public string ToString()
        {
            // Unlike the scalar fields, resources is formatted with arrayToString rather than
            // toString.
            return "{\"COMMAND\": \"CollectResourcesResponse\", \"status\": " + BinarySerializeUtils.toString(status) + ", \"errors\": " + BinarySerializeUtils.toString(errors) + ", \"resources\": " + BinarySerializeUtils.arrayToString(resources) + "}";
        }

    }
}
