/*
 * SetName command holding a single name string, with a getter, a setter and a ToString that
 * formats name through BinarySerializeUtils.toString.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class SetName : BasicCommand
	{
		public string name;

		public SetName()
		{
		}

		public string getName()
		{
			return this.name;
		}

		public void setName(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"SetName\", \"name\": " + BinarySerializeUtils.toString(this.name) + "}";
		}
	}
}
