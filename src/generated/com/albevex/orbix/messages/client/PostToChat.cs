/*
 * PostToChat command carrying a short actionCode and a text string, with getters, setters and a
 * JSON-like ToString.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class PostToChat : BasicCommand
	{
		public short actionCode;

		public string text;

		public PostToChat()
		{
		}

		public short getActionCode()
		{
			return this.actionCode;
		}

		public void setActionCode(short actionCode)
		{
			this.actionCode = actionCode;
		}

		public string getText()
		{
			return this.text;
		}

		public void setText(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			// text goes through BinarySerializeUtils.toString, while actionCode is boxed and
			// concatenated directly as a number.
			return string.Concat(new object[]
			{
				"{\"COMMAND\": \"PostToChat\", \"actionCode\": ",
				this.actionCode,
				", \"text\": ",
				BinarySerializeUtils.toString(this.text),
				"}"
			});
		}
	}
}
