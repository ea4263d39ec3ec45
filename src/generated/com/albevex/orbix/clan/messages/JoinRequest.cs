/*
 * Holds a clan id and a text string in public fields with get/set pairs, and formats them as
 * JSON-shaped text for logging.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.clan.messages
{
    public class JoinRequest : BasicCommand
    {


        public int clanId; //int

        /// <summary>
        /// May be any string or null; no length or content check is made here.
        /// </summary>
        public string text; //String

        public JoinRequest()
        {
        }
        #region getter setter

        public int getClanId()
        {
            return clanId;
        }

        public void setClanId(int clanId)
        {
            this.clanId = clanId;
        }

        public string getText()
        {
            return text;
        }

        public void setText(string text)
        {
            this.text = text;
        }
        #endregion //end getter setter
        /// <summary>
        /// The id is appended directly; the text goes through BinarySerializeUtils.toString.
        /// </summary>
        public override string ToString()
        {
            return "{\"COMMAND\": \"JoinRequest\", \"clanId\": "
                + clanId
                + ", \"text\": "
                + BinarySerializeUtils.toString(text)
                + "}";
        }
    }
}
