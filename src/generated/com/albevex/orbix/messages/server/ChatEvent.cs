/*
 * Wraps one ChatMessageItem sent by the server as a chat event. The accessors read and replace
 * that single reference, which is null until set, and ToString nests its formatted form under a
 * chatMessage key.
 */
using Albevex.Common;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Ported.Netty;

//Generated JavaDoc comment
namespace generated.com.albevex.orbix.messages.server
{
    /// <summary>
	/// Комманда `ChatEvent объектов чата`
	/// 
	/// 
	/// </summary>
    public class ChatEvent : BasicCommand
    {
        public ChatMessageItem chatMessage;

        public ChatEvent()
        {
        }

        public ChatMessageItem getChatMessage()
        {
            return chatMessage;
        }

        public void setChatMessage(ChatMessageItem chatMessage)
        {
            this.chatMessage = chatMessage;
        }

        override public string ToString()
        {
            return "{\"COMMAND\": \"ChatEvent\", \"chatMessage\": " + BinarySerializeUtils.toString(chatMessage) + "}";
        }

    }
}
