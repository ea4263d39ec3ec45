/*
 * Keeps the client's clan state in the shared root context in step with the clan server and the
 * main server. Requests go out through ClanConnection or MainConnection with a callback. Each
 * callback casts the reply, converts it with ConvertServerType, writes the result into rootContext
 * (MyClan, ClanWindow lists, chat pages, log window) and then fires a static action so views can
 * redraw. Player.ClanId uses -1 for "no clan". isReloadMyClan decides whether GetMyClan asks the
 * server or reuses the cached MyClan.
 */
using System;
using System.Collections.Generic;
using ru.albevex.orbix.clan.common.error;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using generated.com.albevex.clanserver.messages.request;
using generated.com.albevex.clanserver.messages.response;
using generated.com.albevex.clanserver.messages.structures;
using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.server;
using IoC;
using UnityEngine;
using Albevex.Serialization;
using Assets.Common.Extensions;

public class ClanModel : IInitialize
{

    #region private
    /// <summary>
    /// The IoC container fills these dependencies through the public setters, while the getters are
    /// private (protected for PlatformDependent), so only this class reads them.
    /// </summary>
    [Inject]
    public IClanConnection ClanConnection { private get; set; }

    [Inject]
    public IConnection MainConnection { private get; set; }

    [Inject]
    public IPlatformDependent PlatformDependent { protected get; set; }

    [Inject]
    public ConvertServerType ConvertServerType { private get; set; }

    [Inject]
    public IProfiles Profiles
    {
        private get;
        set;
    }

    /// <summary>
    /// Reads the MainMenuController singleton on every access instead of storing it.
    /// </summary>
    private MainMenuController mmController { get { return MainMenuController.Instance; } }

    [Inject]
    public IGameManager GameManager { private get; set; }

    [Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [Inject]
    public ITopsDataManager TopsDataManager { private get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { private get; set; }
    #endregion
    //Static Delegates
    public static Action onUpdateJoinClans;
    /// <summary>
    /// Static hooks that views assign and this model fires through TryCall once the matching
    /// context list or selection has been replaced.
    /// </summary>
    public static Action onUpdateClanSummary;
    public static Action onChangeSearchClans;
    public static Action onStartSearchClans;

    /// <summary>
    /// Both accessors go through RootModel.instance on every call, so they always reflect the
    /// current root model.
    /// </summary>
    public RootContext rootContext
    {
        get { return RootModel.instance.rootContext; }
    }

    public RootModel rootModel
    {
        get { return RootModel.instance; }
    }

    public void OnInject()
    {
        // Donation replies on the main connection are routed to OnDonateTroopResponse, which turns
        // the award into experience.
        MainConnection.AddListener(typeof(DonateTroopResponse), OnDonateTroopResponse);
    }

    // обработчик события прихода данных в EnterAccount
    // если игрок вышел из клана то переменному ClanId присваивается -1
    public void OnEnterAccountReceived(generated.com.albevex.orbix.messages.server.EnterAccount ea)
    {
        // A server clanId of 0 is mapped to the local -1 marker that GetMyClan checks, and MyClan
        // is dropped. A non-zero clanId is not copied into Player.ClanId here.
        if (ea.userProfileStructure.clanMember.clanId == 0)
        {
            rootContext.Player.ClanId = -1;
            rootContext.MyClan = null;
        }
        //Параметры если игрок не вступил ни в один клан
        rootContext.Player.Id = ea.userProfileStructure.profileId;


        //Чат в общем канале
        rootContext.Chat.GlobalChatPage.Messages.Clear();
        // The clear hook is optional, so it is only invoked when a view has assigned it.
        if (ChatContext.OnClearItemsMsg != null)
        {
            ChatContext.OnClearItemsMsg(ChatPageContext.PageType.global);
        }
        if (ea.chat != null)
        {
            // Walks the chat array from the last element down to index 0, so element 0 is the last
            // one handed to OnGlobalChatAddMsg.
            for (int i = ea.chat.Length - 1; i >= 0; i--)
            {
                rootModel.ChatModel.OnGlobalChatAddMsg(ea.chat[i], true);
            }
        }

        //Инбокс
        rootContext.DefLogWindow.DefLogItemMsgCol.Clear();
        if (ea.inbox != null)
        {
            for (int i = ea.inbox.Length - 1; i >= 0; i--)
            {
                // Inbox entries are passed through the same global chat add call, also last to
                // first, after the log window list has been emptied.
                rootModel.ChatModel.OnGlobalChatAddMsg(ea.inbox[i], true);
            }
        }

        //Инвайты для отображения иконки 
        foreach (var item in ea.invites)
        {
            // Each invite is converted and appended unsorted; the single SortMsg call after the
            // loop orders the whole list once.
            rootContext.DefLogWindow.AddMsg(ConvertServerType.ConvertInviteStructure(item));
        }
        rootContext.DefLogWindow.SortMsg();
        
        
        
        
    }

    /// <summary>
    /// Only ERR_REQUIREMENTS_FAILURE produces a message; every other result is ignored.
    /// </summary>
    private void OnLoginClanError(ClanServiceResult error)
    {
        if (error == ClanServiceResult.ERR_REQUIREMENTS_FAILURE)
        {
            mmController.ShowMessageRed(Localization.Localize("ClanNotEnoughCups"));
        }
    }

    //Отправляем на сервер запрос о получении клана если id != -1
    public void GetMyClan()
    {
        // The server is asked only when the cache is marked stale and the player has a clan. The
        // reply goes to OnGetClanSummary, which clears isReloadMyClan. Otherwise the cached
        // MyClan, which is null after leaving a clan, is selected directly and the summary hook
        // fires.
        if (isReloadMyClan && rootContext.Player.ClanId != -1)
        {
            ClanConnection.SendMessage(new ClanSummaryRequest
                {
                    clanId = rootContext.Player.ClanId,
                    scope = ru.albevex.orbix.settings.Settings.SCOPE_ALL
                },
                OnGetClanSummary);
        }
        else
        {
            rootContext.ClanWindow.SelectedClan = rootContext.MyClan;
            onUpdateClanSummary.TryCall();
        }

    }

    //Обработчик заход в Свойму клан
    public void OnClanEnterAccountReceived(BasicCommand cmd)
    {

        // Commands of any other type are ignored.
        var response = cmd as generated.com.albevex.clanserver.messages.response.EnterAccount;
        if (response != null)
        {
            // The converted clan becomes both MyClan and the selected clan, and its id overwrites
            // Player.ClanId.
            rootContext.MyClan = ConvertServerType.ConvertClanEnterAccount(response, true);
            rootContext.Player.ClanId = rootContext.MyClan.ClanId;
            rootContext.ClanWindow.SelectedClan = rootContext.MyClan;
            // The player's rank is copied only if the player's own id is found in the member list.
            PlayerContext player = rootContext.MyClan.GetPlayerFromId(rootContext.Player.Id);
            if (player != null)
                rootContext.Player.PlayerStatusInClan = player.PlayerStatusInClan;
            rootContext.ClanWindow.InitClan();
            //Чат
            rootContext.Chat.ClanChatPage.Messages.Clear();
            if (ChatContext.OnClearItemsMsg != null)
            {
                ChatContext.OnClearItemsMsg(ChatPageContext.PageType.clan);
            }
            // Clan chat is added in array order, unlike the reversed global chat loop.
            foreach (var msg in response.chat)
            {
                rootModel.ChatModel.OnClanChatAddMsg(msg, true);
            }
            //Лог 
            foreach (var logMsg in response.newsBoard)
            {
                rootContext.DefLogWindow.AddMsg(ConvertServerType.convertNewsToLogMsgContext(logMsg));
            }
            rootContext.DefLogWindow.SortMsg();


            RootModel.instance.rootContext.MyClan.UpdateView();


            // Elapsed value passed on unchanged, e.g. a login time of 1000 and troopsRequestTime
            // of 940 give 60.
            float cooldown = GameManager.GetLoginTime() - response.troopsRequestTime;

            IClanCastleBuillding clanCastleBuilding = Profiles.UserPlanet.GetBuilding(BuildingType.ClanCastle) as IClanCastleBuillding;
            // If there is no clan castle, or it does not implement IClanCastleBuillding, no
            // cooldown is started.
            if(clanCastleBuilding != null)
            {
                clanCastleBuilding.StartCooldownRequestTroops(cooldown);
            }
        }
    }

    //Обработчик при выходе из Свойго клана
    public void OnQuitClan(BasicCommand cmd)
    {
        // The clan connection is closed first. The player is then removed from the cached member
        // list by reference before MyClan is dropped.
        ClanConnection.CloseConnect();
        rootContext.Player.ClanId = -1;
        if (rootContext.MyClan != null)
        {
            rootContext.MyClan.Players.Remove(rootContext.Player);
        }
        rootContext.MyClan = null;
        //Чат
        rootContext.Chat.ClanChatPage.Messages.Clear();
    }




    #region JoinClan
    public void OnGetJoinClansFromServer(BasicCommand cmd)
    {

        var response = cmd as GetJoinClansResponse;
        if (response != null)
        {
            // The join list is rebuilt from scratch. The view is notified only if the JoinClan
            // page is current.
            var clans = ConvertServerType.ConvertClanTOList(response.clans);
            rootContext.ClanWindow.Clans.Clear();
            foreach (var clan in clans)
            {
                rootContext.ClanWindow.Clans.Add(clan);
            }
            if (rootContext.ClanWindow.CurrentPage == ClanWindowContext.PageTypeEnum.JoinClan)
            {
                onUpdateJoinClans.TryCall();
            }
        }
    }
    #endregion

    public void OnGetClanSummary(BasicCommand cmd)
    {
        var response = cmd as ClanSummaryResponse;
        if (response != null)
        {
            // The converter's flag is true only when the summary belongs to the player's own clan.
            var clan = ConvertServerType.ConvertClanTO(response.clan, rootContext.Player.ClanId == response.clan.id);

            if (clan.ClanId == rootContext.Player.ClanId)
            {
                rootContext.MyClan = clan;
                // Finds the player's own entry by id to copy its ClanId and rank. The loop stops
                // at the first match.
                for (int i = 0; i < rootContext.MyClan.Players.Count; i++)
                {
                    if (rootContext.MyClan.Players.GetItem(i).Id == rootContext.Player.Id)
                    {
                        rootContext.Player.ClanId = rootContext.MyClan.Players.GetItem(i).ClanId;
                        rootContext.Player.PlayerStatusInClan = rootContext.MyClan.Players.GetItem(i).PlayerStatusInClan;
                        break;
                    }
                }
                // Clears the stale flag so later GetMyClan calls reuse MyClan until the flag is
                // set again.
                isReloadMyClan = false;
            }
            // Drops replies that no longer match what is on screen. After ViewOtherClan(5) and
            // then ViewOtherClan(7), a late reply for clan 5 has ClanId 5 ≠ LastGetClanId 7 and
            // returns. Own-clan data has still been cached above.
            if (rootContext.ClanWindow.LastGetClanId != clan.ClanId || !rootContext.ClanWindow.ViewClan)
            {
                return;
            }

            rootContext.ClanWindow.SelectedClan = clan;

            onUpdateClanSummary.TryCall();
        }
    }
    #region FindClan

    public void OnGetSearchClans(BasicCommand cmd)
    {

        var response = cmd as ListClansResponse;
        if (response != null)
        {
            // Search results replace SearchClans entirely. onChangeSearchClans fires only while
            // the SearchClan page is shown.
            var sereverClans = ConvertServerType.ConvertClanTOList(response.clans);
            rootContext.ClanWindow.SearchClans.Clear();

            foreach (var clan in sereverClans)
            {
                rootContext.ClanWindow.SearchClans.Add(clan);
            }
            if (rootContext.ClanWindow.CurrentPage == ClanWindowContext.PageTypeEnum.SearchClan)
            {
                onChangeSearchClans.TryCall();
            }
        }

    }
    #endregion


    #region Status In Clan
    private void OnClanPromoteRank(BasicCommand cmd)
    {

        var response = cmd as PromoteInRankResponse;
        // Acts only on ERR_NOTHING. The window switches to the MyClan page and the chat model is
        // told which profile changed rank.
        if (response != null && response.serviceResult == (int)NetworkErrorType.ERR_NOTHING)
        {
            rootContext.ClanWindow.ChangeState(ClanWindowContext.PageTypeEnum.MyClan);
            rootModel.ChatModel.UpdateClanView(ActionCodeType.PROMOTED_IN_RANK, response.profileId);
        }
    }

    private void OnClanLowerRank(BasicCommand cmd)
    {

        var response = cmd as LowerInRankResponse;
        if (response != null && response.serviceResult == (int)NetworkErrorType.ERR_NOTHING)
        {
            rootContext.ClanWindow.ChangeState(ClanWindowContext.PageTypeEnum.MyClan);
            rootModel.ChatModel.UpdateClanView(ActionCodeType.LOWER_IN_RANK, response.profileId);
        }
    }

    /// <summary>
    /// A successful expel only notifies the chat model; the window page stays as it is.
    /// </summary>
    private void OnClanKickOut(BasicCommand cmd)
    {

        var response = cmd as ExpelFromClanResponse;
        if (response != null && response.serviceResult == (int)NetworkErrorType.ERR_NOTHING)
        {
            rootModel.ChatModel.UpdateClanView(ActionCodeType.KICK_OUT, response.profileId);
        }
    }
    #endregion

    #region Join/Invite To Clan
    public void OnJoinResponse(BasicCommand cmd)
    {
        var response = cmd as SuccessJoinResponse;
        if (response != null)
        {
            // The accepted clan's name fills the localized format string. The clan connection is
            // then set up with OnClanEnterAccountReceived as its handler.
            mmController.ShowMessageWhite(string.Format(Localization.Localize("ClanRequestAccepted"), response.clanName));
            ClanConnection.Initialize(rootModel, OnClanEnterAccountReceived);
        }
    }

    private void OnIviteSend(BasicCommand cmd)
    {

        var response = cmd as InviteToClanResponse;
        if (response != null)
        {
            // Each known result code maps to one message. Codes not listed here show nothing.
            if (response.serviceResult == (int)NetworkErrorType.ERR_CLAN_INVITATION_EXIST
                || response.serviceResult == (int)NetworkErrorType.ERR_CLAN_MEMBER_INVITED)
            {
                mmController.ShowMessageRed(Localization.Localize("ClanInviteAlreadySentMsg"));
            }
            else if (response.serviceResult == (int)NetworkErrorType.ERR_CLAN_MEMBER_INVITATIONS_LIMITED)
            {
                mmController.ShowMessageRed(Localization.Localize("ClanInivteLimit"));
            }
            else if (response.serviceResult == (int)NetworkErrorType.ERR_CLAN_INVITATIONS_LIMITED)
            {
                mmController.ShowMessageRed(Localization.Localize("ClanInboxLimit"));
            }
            else if (response.serviceResult == (int)NetworkErrorType.ERR_NOTHING)
                mmController.ShowMessageWhite(Localization.Localize("ClanInviteSentSuccessMsg"));
        }
    }
    #endregion

    #region ConfirmNewMember
    // Подтверждение нового игрока
    public void ConfirmNewMember(int publisherId, string playerName)
    {
        // Confirm and reject send the same request type and differ only in accept. Both use
        // GetLogin for the social id, while kick and rank changes use GetPlatformId.
        ClanConnection.SendMessage(new ConfirmJoinRequest()
        {
            accept = true,
            profileId = publisherId,
            profileName = playerName,
            socialProfileId = PlatformDependent.GetLogin()
        });
    }
    #endregion

    #region RejectNewMember
    // Отклонение нового игрока
    public void RejectNewMember(int publisherId, string playerName)
    {
        ClanConnection.SendMessage(new ConfirmJoinRequest
                                     {
                                         accept = false,
                                         profileId = publisherId,
                                         profileName = playerName,
                                         socialProfileId = PlatformDependent.GetLogin()
                                     });
    }
    #endregion

    //Кикнуть игрока из клана
    public void KickoutPlayerFromClan(int id)
    {
        // The reply is handled by OnClanKickOut.
        ClanConnection.SendMessage(new ExpelFromClanRequest
                                     {
                                         profileId = id,
                                         socialId = PlatformDependent.GetPlatformId()
                                     },
            OnClanKickOut);
    }

    #region Promote
    // повысить игрока в звании 
    public void PromoteTo(int id, PlayerContext.StatusInClan rank)
    {
        // The client rank is converted to the server's rank value before sending. The reply goes
        // to OnClanPromoteRank.
        ClanConnection.SendMessage(new PromoteInRankRequest()
        {
            profileId = id,
            socialId = PlatformDependent.GetPlatformId(),
            targetRank = ConvertServerType.ConvertStatusInClan(rank)
        },
        OnClanPromoteRank);
    }
    #endregion


    #region Lower
    // понизить игрока в звании 
    public void DemoteTo(int id, PlayerContext.StatusInClan rank)
    {
        // Same shape as PromoteTo, with the reply going to OnClanLowerRank.
        ClanConnection.SendMessage(new LowerInRankRequest()
        {
            profileId = id,
            socialId = PlatformDependent.GetPlatformId(),
            targetRank = ConvertServerType.ConvertStatusInClan(rank)
        },
        OnClanLowerRank);
    }
    #endregion

    //  Получение инвормации о чужом клане в из списка НАЙТИ/ПОДАТЬ ЗАЯВКУ
    public void ViewOtherClan(int clanId)
    {
        // LastGetClanId is set before the request so OnGetClanSummary can tell whether a reply is
        // still the latest one. This summary goes over the main connection, unlike GetMyClan.
        rootContext.ClanWindow.LastGetClanId = clanId;
        MainConnection.SendMessage(new ClanSummaryRequest_Twin()
        {
            clanId = clanId,
            scope = Settings.SCOPE_ALL
        },
        OnGetClanSummary);
        //если клан из которого выполнен переход не является посещаемым и не является своим текущим кланом 
        if (rootContext.ClanWindow.SelectedClan != null)
        {
            // The previously selected clan's member list is emptied only when it is neither the
            // clan now requested nor the player's own clan.
            if (rootContext.ClanWindow.SelectedClan.ClanId != clanId && rootContext.ClanWindow.SelectedClan.ClanId != rootContext.Player.ClanId)
            {
                rootContext.ClanWindow.SelectedClan.Players.Clear();
            }
        }
        mmController.ChangeState(MainMenuState.ViewOtherClan, true, true);
    }

    // Отправка сообшения на сервер 
    public void InviteToClan(int clanId, int id)
    {
        ClanConnection.SendMessage(new InviteToClanRequest()
        {
            clanId = clanId,
            profileId = id,
            socialId = PlatformDependent.GetPlatformId()
        },
        OnIviteSend);
    }

    public void SendMail(string msg)
    {
        // Messages over the common-data limit are cut, e.g. a limit of 200.4 rounds to 200 and a
        // 250-character text keeps its first 200 characters.
        if (msg.Length > Mathf.RoundToInt(GameDataManager.GetCommonData("ClanMessageMaxLength")))
        {
            msg = msg.Substring(0, Mathf.RoundToInt(GameDataManager.GetCommonData("ClanMessageMaxLength")));
        }
        // Sent without a reply handler.
        ClanConnection.SendMessage(new PostNewsRequest()
        {
            text = msg
        });


    }

    public bool IsInClan()
    {
        // Tests the cached MyClan, not Player.ClanId, so a MyClan whose ClanId is -1 still counts
        // as not in a clan.
        return (rootContext.MyClan != null && rootContext.MyClan.ClanId != -1);
    }

    /// <summary>
    /// Starts true, so the first GetMyClan call asks the server. Only an own-clan reply in
    /// OnGetClanSummary clears it here.
    /// </summary>
    public bool isReloadMyClan = true;

    void OnDonateTroopResponse(BasicCommand command)
    {
        var response = command as DonateTroopResponse;
        if(response != null)
        {
            // The award count is added as experience, with true passed as the second argument.
            UserProfileManager.AddExperience(response.getAward().getCount(), true);
        }
    }
}
