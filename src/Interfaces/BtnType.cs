namespace src.Interfaces
{
    /// <summary>
    /// What a popup button acts on: a building being built or upgraded, a core activation, an obstacle, a clan castle rebuild.
    /// Building, a building in its upgrade, is the Upgrade that the cancel and finish-now buttons act on.
    /// </summary>
    public enum BtnType
    {
        Build,
        Upgrade,
        Building = Upgrade,
        CoreActivation,
        Obstacle,
        ClanRebuild
    }
}
