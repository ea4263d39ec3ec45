namespace ru.albevex.orbix.clan.common.error
{
    /// <summary>
    /// Clan server result codes (serviceResult) as ClanModel reads them; the values are those of
    /// ClanServiceResult.
    /// </summary>
    public enum NetworkErrorType
    {
        ERR_NOTHING = (int)ClanServiceResult.OK,
        ERR_CLAN_MEMBER_INVITED = (int)ClanServiceResult.ERR_ALREADY_IN_CLAN,
        ERR_CLAN_MEMBER_INVITATIONS_LIMITED = (int)ClanServiceResult.ERR_MEMBER_INVITE_LIMIT,
        ERR_CLAN_INVITATIONS_LIMITED = (int)ClanServiceResult.ERR_PROFILE_INVITE_LIMIT,
        ERR_CLAN_INVITATION_EXIST = (int)ClanServiceResult.ERR_REPEATED_INVITE
    }
}
