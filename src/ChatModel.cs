/*
 * Routes chat traffic from the main and clan connections into the UI contexts. OnInject registers
 * handlers for global chat events, clan chat events and clan invites. Each online handler unwraps
 * its command and calls the matching add method with IsLoad false; the public add methods can also
 * be called with IsLoad true. Action codes decide where a message goes: some become defense-log
 * entries, the rest become chat items. Live clan messages also update the clan view and the
 * player's clan state, and a locally stored date decides when the defense log's new-message
 * counter grows.
 */
using IoC;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.clanserver.messages.events;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.clanserver.messages.structures;

using Albevex.Serialization;
using ru.albevex.orbix.world.common;
using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.clanserver.messages.request;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;

public class ChatModel : IInitialize
{
    /// <summary>
    /// rootModel and rootContext are public fields assigned from outside rather than injected. The
    /// handlers read them, so they must be set before messages arrive.
    /// </summary>
    public RootModel rootModel;
    public RootContext rootContext;

    [Inject]
    public IConnection mainConnection { private get; set;}

    [Inject]
    public IClanConnection clanConnection { private get; set;}

    [Inject]
    public ConvertServerType convertServerType { private get; set; }

    [Inject]
    public ILocalDataManager LocalDataManager { private get; set; }

    [Inject]
    public ConvertServerType ConvertServerType { private get; set; }

    [Inject]
    public IGameManager GameManager { protected get; set; }

    [Inject]
    public IProfiles Profiles { private get; set; }
    
    protected MainMenuController mmController
    {
        get
        {
            return MainMenuController.Instance;
        }
    }

    /// <summary>
    /// Key under which the date of the newest defense-log message seen is stored through
    /// LocalDataManager.
    /// </summary>
    const string LAST_DATE_DEFLOG_MSG = "lasDefLogtMsgDate";

    public void OnInject()
    {
        mainConnection.AddListener(typeof(ChatEvent), OnGlobalChatAddMsgOnline); 
        clanConnection.AddListener(typeof(ChatMessageEvent), OnClanChatAddMsgOnline);
        mainConnection.AddListener(typeof(InviteFriendToClan), InviteFriendToClan);
    }

    /// <summary>
    /// Every invite raises the counter and overwrites the stored date. UpdateInboxLastUpdateData,
    /// by contrast, does this only for newer dates.
    /// </summary>
    void InviteFriendToClan(BasicCommand cmd)
    {
        InviteFriendToClan msg = (InviteFriendToClan)cmd;
        DefLogItemMsgContext itemMsg = ConvertServerType.ConvertInviteStructure(msg.invite);
        rootContext.DefLogWindow.AddMsg(itemMsg);
        rootContext.DefLogWindow.NewMsgMessage++;
        LocalDataManager.SetValue(LAST_DATE_DEFLOG_MSG, msg.invite.inviteDate.ToString());
    }

    void OnGlobalChatAddMsgOnline(BasicCommand cmd)
    {
        ChatMessageItem msg = ((ChatEvent)cmd).chatMessage;
        OnGlobalChatAddMsg(msg, false);
    }

    void OnClanChatAddMsgOnline(BasicCommand cmd)
    {
        ChatMessageTO msg = ((ChatMessageEvent)cmd).message;
        OnClanChatAddMsg(msg, false);
    }
    

    /// <summary>
    /// Codes 8110 and 8120 go to the defense log. When not loading, 8120 also shows a notice chosen
    /// by the help operation and applies the help to the profile. Any other code becomes a global
    /// chat item when the whole chain of chat contexts exists, and is dropped otherwise.
    /// </summary>
    public void OnGlobalChatAddMsg(ChatMessageItem msg,bool IsLoad = false)
    {
        if(msg.actionCode == 8110)
        {
            DefLogItemMsgContext itemMsg = convertServerType.ConvertGlobalChatMesgToDefLog(msg);
            rootContext.DefLogWindow.AddMsg(itemMsg);
            UpdateInboxLastUpdateData(msg.date);
        }
        else if(msg.actionCode == 8120)
        {
            DefLogItemMsgContext itemMsg = convertServerType.ConverFriendHelpMesgToDefLog(msg);
            rootContext.DefLogWindow.AddMsg(itemMsg);
            UpdateInboxLastUpdateData(msg.date);
            if(!IsLoad)
            {
                FriendBoostItem friendBoostItem = convertServerType.ConvertJsonToHelpStructure(msg.text);
                switch (friendBoostItem.operation)
                {
                    case FriendBoostTypeEnum.GENERATE_UNDERGROUND_SOURCE:
                        mmController.ShowMessageWhite(Localization.Get("HelpFriendUndergroundSource", true));
                        break;
                    case FriendBoostTypeEnum.BOOST_TRAINING:
                        mmController.ShowMessageWhite(Localization.Get("HelpFriendArmy", true));
                        break;
                    case FriendBoostTypeEnum.BOOST_UPGRADE:
                        mmController.ShowMessageWhite(Localization.Get("HelpFriendBuildings", true));
                        break;
                }
                // The notice has already been shown at this point. Outside the Building state the
                // player therefore sees it, but the help is not applied.
                if (GameManager.GetCurrentState() != GameState.Building)
                {
                    return;
                }
                Profiles.UserProfile.GetProfileManager().UseFriendHelp(friendBoostItem);
            }
        }
        else
        {
            if (rootContext != null && rootContext.Chat != null && rootContext.Chat.GlobalChatPage != null && rootContext.Chat.GlobalChatPage.Messages != null)
            {
                ChatMessageContext itemMsg = convertServerType.ConvertGlobalChatMessageTO(msg, rootContext.Chat.GlobalChatPage.Messages.Count);
                if (itemMsg != null)
                {
                    rootContext.Chat.AddMsg(ChatPageContext.PageType.global, itemMsg, IsLoad);
                }
            }
        }
    }

    /// <summary>
    /// The stored value is parsed as a long, defaulting to "0", and nothing changes if parsing
    /// fails. Example: with 1000 stored, date 1005 raises the counter and stores 1005, while a date
    /// of 1000 or lower does nothing.
    /// </summary>
    void UpdateInboxLastUpdateData(int date)
    {
        string lastDateMsg = LocalDataManager.GetValueString(LAST_DATE_DEFLOG_MSG, "0");
        long lastMsgLong = 0;
        if (long.TryParse(lastDateMsg, out lastMsgLong))
        {
            if (date > lastMsgLong)
            {
                rootContext.DefLogWindow.NewMsgMessage++;
                LocalDataManager.SetValue(LAST_DATE_DEFLOG_MSG, date.ToString());
            }
        }
    }
    
    /// <summary>
    /// Code 7110 goes to the defense log. Other codes become clan chat items, except that 7123
    /// updates an existing troop-request message and 7122 is skipped once TroopsReceived equals
    /// TroopsCapacity. The live-message handling below runs for both branches.
    /// </summary>
    public void OnClanChatAddMsg(ChatMessageTO msg, bool IsLoad = false)
    {
        if (msg.actionCode == 7110)
        {
            DefLogItemMsgContext itemData = convertServerType.convertClanChatMessageToLogMsgContext(msg);
            rootContext.DefLogWindow.AddMsg(itemData);
            UpdateInboxLastUpdateData((int)itemData.msgTime);
        }
        else
        {
            if (rootContext != null && rootContext.Chat != null && rootContext.Chat.ClanChatPage != null && rootContext.Chat.ClanChatPage.Messages != null)
            {
                ChatMessageContext itemMsg = convertServerType.ConvertClanChatMessageTO(msg, rootContext.Chat.ClanChatPage.Messages.Count);
                if (itemMsg != null)
                {
                    if (msg.actionCode != 7123)
                    {
                        if (msg.actionCode != 7122 ||
                            itemMsg.TroopsReceived != itemMsg.TroopsCapacity)
                        {
                            rootContext.Chat.AddMsg(ChatPageContext.PageType.clan, itemMsg, IsLoad);
                        }
                    }
                    else
                    {
                        rootContext.Chat.ChangeRequestTroopsMessage(itemMsg);
                    }
                }
            }
        }
        // Clan-view updates, join-request handling and removal from the clan happen only for
        // messages arriving live, not while history loads.
        if (!IsLoad)
        {
            // Messages the player published are skipped here. For 7003, UpdateClanView runs with
            // both the member id and the publisher id, and each call whose id is not the player's
            // reloads the clan.
            if (msg.publisherProfileId != rootContext.Player.Id)
            {
                if (msg.actionCode == 7003)
                {
                    UpdateClanView(ActionCodeType.JOIN_TO_CLAN, msg.memberProfileId);
                }
                if (msg.actionCode == 7106)
                {
                    UpdateClanView(ActionCodeType.PROMOTED_IN_RANK, msg.memberProfileId);
                }
                if (msg.actionCode == 7107)
                {
                    UpdateClanView(ActionCodeType.LOWER_IN_RANK, msg.memberProfileId);
                }
                if (msg.actionCode == 7104)
                {
                    UpdateClanView(ActionCodeType.KICK_OUT, msg.memberProfileId);
                }
                if (msg.actionCode == 7105)
                {
                    UpdateClanView(ActionCodeType.QUIT_CLAN, msg.publisherProfileId);
                }

                if (msg.actionCode == 7003)
                {
                    UpdateClanView(ActionCodeType.JOIN_TO_CLAN, msg.publisherProfileId);
                }
            }
            // Both codes disable the join request for the member in the clan chat scroll. 7120
            // also forces a reload of the player's clan.
            if (msg.actionCode == 7120 ||
            msg.actionCode == 7121)
            {
                mmController.ChatSwitcher.ClanScroll.DISABLE_JOIN_REQUEST(msg.memberProfileId);
                if (msg.actionCode == 7120)
                {
                    rootModel.ClanModel.isReloadMyClan = true;
                    rootModel.ClanModel.GetMyClan();
                }
            }
            // When the player is the one removed, the clan icon is cleared before MyClan is
            // dropped. The clan id then becomes -1, the join tab opens and the clan session key is
            // cleared.
            if (msg.actionCode == 7104 &&
                msg.memberProfileId == rootContext.Player.Id)
            {
                rootContext.MyClan.SetClanIcon(string.Empty);
                rootContext.MyClan = null;
                rootContext.Player.ClanId = -1;
                rootContext.ClanWindow.OpenJoinClanTab();
                clanConnection.SetSessionKey(null);
            }
        }
    }

    /// <summary>
    /// JOIN_TO_CLAN reloads the clan only for another player's id. The other types edit the cached
    /// MyClan directly and need it to be set.
    /// </summary>
    public void UpdateClanView(ActionCodeType type, int playerID)
    {
        switch (type)
        {
            case ActionCodeType.JOIN_TO_CLAN:
            if (playerID != rootContext.Player.Id)
            {
                rootModel.ClanModel.isReloadMyClan = true;
                rootModel.ClanModel.GetMyClan();
            }
            break;
            case ActionCodeType.KICK_OUT:
            rootContext.MyClan.RemovePlayerFromId(playerID);
            break;
            case ActionCodeType.QUIT_CLAN:
            rootContext.MyClan.RemovePlayerFromId(playerID);
            break;
            case ActionCodeType.PROMOTED_IN_RANK:
            rootContext.MyClan.PromotedInRank(playerID);
            break;
            case ActionCodeType.LOWER_IN_RANK:
            rootContext.MyClan.LowerInRank(playerID);
            break;
        }
    }

    /// <summary>
    /// Sends the text as a donate-troops request over the clan connection. No reply is handled
    /// here.
    /// </summary>
    public void SendDonateTroopsRequest(string msg)
    {
        clanConnection.SendMessage(new DonateTroopsChatRequest() 
        {
            text = msg
        });
    }
}
