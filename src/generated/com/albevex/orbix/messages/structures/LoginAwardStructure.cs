/*
 * Carries a login award: a short award type, an array of GenericAwardStructure entries and an
 * attach string. The accessors return and store the field references directly.
 */
using System;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class LoginAwardStructure : BasicStructure
    {

        public short awardType;
        /// <summary>
        /// After deserialization this is always an array, possibly empty, even if the sender's
        /// field was null.
        /// </summary>
        public GenericAwardStructure[] awards;
        public string attach;

        public LoginAwardStructure()
        {
        }

        public short getAwardType()
        {
            return awardType;
        }

        public void setAwardType(short awardType)
        {
            this.awardType = awardType;
        }

        public GenericAwardStructure[] getAwards()
        {
            return awards;
        }

        public void setAwards(GenericAwardStructure[] awards)
        {
            this.awards = awards;
        }

        public string getAttach()
        {
            return attach;
        }

        public void setAttach(string attach)
        {
            this.attach = attach;
        }

        public override String ToString()
        {
            // Awards are rendered through BinarySerializeUtils.arrayToString, so the nested award
            // records are included in this text.
            return "{" + "\"awardType\": " + BinarySerializeUtils.toString(awardType) + ", \"awards\": " + BinarySerializeUtils.arrayToString(awards) + ", \"attach\": " + BinarySerializeUtils.toString(attach) + "}";
        }
    }
}
