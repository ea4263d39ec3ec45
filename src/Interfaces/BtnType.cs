namespace src.Interfaces
{
    /// <summary>
    /// What a popup button acts on: a building being built or upgraded, a core activation, an obstacle, a clan castle rebuild.
    /// </summary>
    public enum BtnType
    {
        Build,
        Upgrade,
        Building,
        CoreActivation,
        Obstacle,
        ClanRebuild
    }
}
