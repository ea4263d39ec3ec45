/*
 * Carries a single text message, msg, with a getter, a setter and a JSON-like ToString that
 * formats it through BinarySerializeUtils.toString.
 */
namespace generated.com.albevex.orbix.messages.server
{
	using Albevex.Serialization;
	using BasicCommand = Albevex.Serialization.BasicCommand;
	using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;

	public class SystemMessage : BasicCommand
	{
		public string msg;

		public SystemMessage()
		{
		}

		public string getMsg()
		{
			return msg;
		}

		public void setMsg(string msg)
		{
			this.msg = msg;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"SystemMessage\", " + "\"msg\": " + BinarySerializeUtils.toString(msg) + "}";
		}
	}
}
