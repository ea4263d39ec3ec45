/*
 * Holds one chat message's data. Plain fields are set directly, while each Property pair is what
 * the UI binds to, so values must be written through the wrapping accessor for bound widgets to
 * see the change.
 */
using System.Collections.Generic;
using EZData;

/// <summary>
/// One chat line: who posted it and the text, or a clan troop request (capacity, received so far) or a join request.
/// </summary>
public class ChatMessageContext : Context
{
    /// <summary>
    /// ChatContext.ChangeRequestTroopsMessage matches donation updates against this, and only the
    /// newest matching troop request takes the update.
    /// </summary>
    public int PublisherId;
    public bool IsJoinRequest;
    /// <summary>
    /// Zero means the message is not a troop request. ChatMessageInformer treats any value above
    /// zero as a troop row, and ChatContext removes the request once TroopsReceived reaches it:
    /// with capacity 20, an update saying 20 removes the row.
    /// </summary>
    public int TroopsCapacity;
    // Unit type ids the local player has already donated to this request.
    public List<int> DonatedTroops = new List<int>();

    readonly Property<string> _privatePlayerNameProperty = new Property<string>();
    public Property<string> PlayerNameProperty { get { return _privatePlayerNameProperty; } }
    public string PlayerName { get { return PlayerNameProperty.GetValue(); } set { PlayerNameProperty.SetValue(value); } }

    readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

    /// <summary>
    /// ChatContext replaces this with the update's value rather than adding to it.
    /// </summary>
    readonly Property<int> _privateTroopsReceivedProperty = new Property<int>();
    public Property<int> TroopsReceivedProperty { get { return _privateTroopsReceivedProperty; } }
    public int TroopsReceived { get { return TroopsReceivedProperty.GetValue(); } set { TroopsReceivedProperty.SetValue(value); } }

    readonly Property<bool> _privateIsActiveJoinRequestProperty = new Property<bool>();
    public Property<bool> IsActiveJoinRequestProperty { get { return _privateIsActiveJoinRequestProperty; } }
    public bool IsActiveJoinRequest { get { return IsActiveJoinRequestProperty.GetValue(); } set { IsActiveJoinRequestProperty.SetValue(value); } }

    readonly Property<bool> _privateYouAlreadyDonateProperty = new Property<bool>();
    public Property<bool> YouAlreadyDonateProperty { get { return _privateYouAlreadyDonateProperty; } }
    public bool YouAlreadyDonate { get { return YouAlreadyDonateProperty.GetValue(); } set { YouAlreadyDonateProperty.SetValue(value); } }
}
