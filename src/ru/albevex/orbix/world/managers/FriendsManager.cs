/*
 * Sends a text message to another profile's inbox by building a PostToInbox and sending it over
 * the main connection.
 */
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using IoC;
using Albevex.Serialization;

namespace ru.albevex.orbix.world.managers
{
    public class FriendsManager : IFriendsManager
    {
        /// <summary>
        /// This action code is put on every inbox post that SendMsg builds.
        /// </summary>
        private const int TextMessageActionCode = 8110;

        [Inject]
        public network.IConnection MainConnection { protected get; set; }

        public void SendMsg(int id, string msg)
        {
            PostToInbox postToInbox = new PostToInbox
            {
                toProfileId = id,
                actionCode = TextMessageActionCode,
                text = msg
            };

            MainConnection.SendMessage(postToInbox);
        }
    }
}
