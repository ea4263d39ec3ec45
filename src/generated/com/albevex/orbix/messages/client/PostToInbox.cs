/*
 * PostToInbox command holding a short actionCode, an int toProfileId and a text string, with plain
 * getters, setters and a JSON-like ToString.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class PostToInbox : BasicCommand
	{
		public short actionCode;

		public int toProfileId;

		public string text;

		public PostToInbox()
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

		public int getToProfileId()
		{
			return this.toProfileId;
		}

		public void setToProfileId(int toProfileId)
		{
			this.toProfileId = toProfileId;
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
			// Built as an object array so the numeric fields are boxed and concatenated as
			// numbers; only text goes through BinarySerializeUtils.toString.
			return string.Concat(new object[]
			{
				"{\"COMMAND\": \"PostToInbox\", \"actionCode\": ",
				this.actionCode,
				", \"toProfileId\": ",
				this.toProfileId,
				", \"text\": ",
				BinarySerializeUtils.toString(this.text),
				"}"
			});
		}
	}
}
