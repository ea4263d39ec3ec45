/*
 * Holds the state of one mission: an int id, a passed flag, attempt and stars counters, and an
 * array of ChestInfo entries. The accessors read and replace the fields directly, and ToString
 * renders them as JSON-like text for logging.
 */
using System;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class MissionMeta : BasicStructure
    {

        public int id;
        /// <summary>
        /// Sent as one byte: 0xFF for true and 0 for false. On read, any nonzero byte becomes true.
        /// </summary>
        public bool passed;
        public int attempt;
        public int stars;
        /// <summary>
        /// Decoded as an empty array when the count on the wire is zero, even if the sender's field
        /// was null.
        /// </summary>
        public ChestInfo[] chests;

        public MissionMeta()
        {
        }

        public int getId()
        {
            return id;
        }

        public void setId(int id)
        {
            this.id = id;
        }

        public bool isPassed()
        {
            return passed;
        }

        public void setPassed(bool passed)
        {
            this.passed = passed;
        }

        public int getAttempt()
        {
            return attempt;
        }

        public void setAttempt(int attempt)
        {
            this.attempt = attempt;
        }

        public int getStars()
        {
            return stars;
        }

        public void setStars(int stars)
        {
            this.stars = stars;
        }

        public ChestInfo[] getChests()
        {
            return chests;
        }

        public void setChests(ChestInfo[] chests)
        {
            this.chests = chests;
        }

        public override String ToString()
        {
            // C# writes booleans as True or False, so the passed value appears capitalised in this
            // text.
            return "{" + "\"id\": " + id + ", \"passed\": " + passed + ", \"attempt\": " + attempt + ", \"stars\": " + stars + ", \"chests\": " + BinarySerializeUtils.arrayToString(chests) + "}";
        }
    }
}
