/*
 * SetLang command holding a single short lang, with a getter, a setter and a ToString that formats
 * lang through BinarySerializeUtils.toString.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class SetLang : BasicCommand
	{
		public short lang;

		public SetLang()
		{
		}

		public short getLang()
		{
			return this.lang;
		}

		public void setLang(short lang)
		{
			this.lang = lang;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"SetLang\", \"lang\": " + BinarySerializeUtils.toString(this.lang) + "}";
		}
	}
}
