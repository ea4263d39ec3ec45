/*
 * Sends a social network connection to the game server: a subclass supplies its network type and
 * friend list, and the base builds the server messages and sends them over the injected
 * connection. ConnectRequest first asks GetFriends for the list. Only inside that callback does it
 * send SocialConnect, carrying the player's id and the friend ids, and the caller's callback gets
 * the server reply. DisconectRequest sends only the network type.
 */
using System;

using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.client;
using Albevex.Serialization;
using IoC;

using ru.albevex.orbix.network;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.socialNetworks;

/// <summary>
/// Бызовый класс для соцсетей
/// </summary>
public abstract class BaseSocialNetwork {
    #region Injection

    [Inject]
    public IConnection MainConnection { protected get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { protected get; set; }

    #endregion

    /// <summary>
    /// Получить тип соцсети
    /// </summary>
    /// <returns></returns>
    public abstract SocialNetworkType GetType();

    /// <summary>
    ///  Установить соединение
    /// </summary>
    /// <param name="callback"></param>
    public void ConnectRequest(Action<BasicCommand> callback) {
        // If a subclass never calls back from GetFriends, nothing is sent. In editor builds GetIds
        // also appends its fixed id list, so the server gets more ids than the friend list holds.
        this.GetFriends((friends) => {
            string[] ids = friends.GetIds();
            this.MainConnection.SendMessage(
                new SocialConnect()
                {
                    socialLink = new generated.com.albevex.orbix.messages.structures.SocialLink() { socialNet = (short)this.GetType(), stringId = friends.userId },
                    friendIds = ids
                },
                callback
            );
        });
    }

    /// <summary>
    ///  Разорвать соединение
    /// </summary>
    public void DisconectRequest() {
        this.MainConnection.SendMessage(
            new SocialDisconnect()
            {
                socialNetId = (short)this.GetType()
            }
        );
    }

    /// <summary>
    /// Получить список друзей
    /// </summary>
    /// <param name="callback"></param>
    public abstract void GetFriends(Action<FriendsResult> callback);
}
