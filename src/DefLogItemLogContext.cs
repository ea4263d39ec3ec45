using EZData;

/// <summary>
/// A defence log row: the player who attacked.
/// </summary>
public class DefLogItemLogContext : Context
{
    public readonly VariableContext<PlayerContext> PlayerEzVariableContext = new VariableContext<PlayerContext>(default(PlayerContext));
    public PlayerContext Player { get { return PlayerEzVariableContext.Value; } set { PlayerEzVariableContext.Value = value; } }
}
