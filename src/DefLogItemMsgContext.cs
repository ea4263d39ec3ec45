using EZData;

/// <summary>
/// An inbox row: a mail, friend help, a clan invite or clan post, with its sender, the sender's clan and its time.
/// </summary>
public class DefLogItemMsgContext : Context
{
    // Kinds of inbox rows, kept in MsgType.
    public enum Status : byte
    {
        Mail,
        FriendHelp,
        ClanForm,
        ClanNews
    }

    public long msgTime;

    readonly Property<byte> _privateMsgTypeProperty = new Property<byte>();
    public Property<byte> MsgTypeProperty { get { return _privateMsgTypeProperty; } }
    public byte MsgType { get { return MsgTypeProperty.GetValue(); } set { MsgTypeProperty.SetValue(value); } }

    readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

    public readonly VariableContext<PlayerContext> PlayerEzVariableContext = new VariableContext<PlayerContext>(default(PlayerContext));
    public PlayerContext Player { get { return PlayerEzVariableContext.Value; } set { PlayerEzVariableContext.Value = value; } }

    public readonly VariableContext<ClanContext> ClanEzVariableContext = new VariableContext<ClanContext>(default(ClanContext));
    public ClanContext Clan { get { return ClanEzVariableContext.Value; } set { ClanEzVariableContext.Value = value; } }
}
