/*
 * Friend row for a leaderboard, extending TopPlayerContext with load, invite and online flags and
 * a picture texture. All of them are held in bindable Property objects, apart from the social id.
 */
using EZData;
using UnityEngine;

public class TopFriendContext : TopPlayerContext
{
    /// <summary>
    /// SociaId is a plain public field, not a Property, so changing it raises no change event and
    /// bound views do not see the change.
    /// </summary>
    public string SociaId;
    public TopFriendContext()
    {
    }
    private readonly Property<bool> _privateIsLoadProperty = new Property<bool>();
    public Property<bool> IsLoadProperty { get { return _privateIsLoadProperty; } }
    public bool IsLoad
    {
        get { return IsLoadProperty.GetValue(); }
        set { IsLoadProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsInviteFriendsProperty = new Property<bool>();
    public Property<bool> IsInviteFriendsProperty { get { return _privateIsInviteFriendsProperty; } }
    public bool IsInviteFriends
    {
        get { return IsInviteFriendsProperty.GetValue(); }
        set { IsInviteFriendsProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds a UnityEngine Texture2D by reference; the context only stores it and does not load or
    /// release it.
    /// </summary>
    private readonly Property<Texture2D> _privatePictureTextProperty = new Property<Texture2D>();
    public Property<Texture2D> PictureTextProperty { get { return _privatePictureTextProperty; } }
    public Texture2D PictureText
    {
        get { return PictureTextProperty.GetValue(); }
        set { PictureTextProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateOnlineProperty = new Property<bool>();
    public Property<bool> OnlineProperty { get { return _privateOnlineProperty; } }
    public bool Online
    {
        get { return OnlineProperty.GetValue(); }
        set { OnlineProperty.SetValue(value); }
    }
}
