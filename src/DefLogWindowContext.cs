using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Extensions;
using EZData;

/// <summary>
/// The log-and-inbox window: defence log rows, inbox rows (oldest first) with the count of new ones, and which tab is open.
/// </summary>
public class DefLogWindowContext : Context
{
    // Raised when the inbox rows change, so DefMessageScroll rebuilds.
    public Action OnChangeColl;

    readonly Collection<DefLogItemLogContext> _privateDefLogItemLogCol = new Collection<DefLogItemLogContext>(false);
    public Collection<DefLogItemLogContext> DefLogItemLogCol { get { return _privateDefLogItemLogCol; } }

    readonly Collection<DefLogItemMsgContext> _privateDefLogItemMsgCol = new Collection<DefLogItemMsgContext>(false);
    public Collection<DefLogItemMsgContext> DefLogItemMsgCol { get { return _privateDefLogItemMsgCol; } }

    readonly Property<int> _privateNewMsgMessageProperty = new Property<int>();
    public Property<int> NewMsgMessageProperty { get { return _privateNewMsgMessageProperty; } }
    public int NewMsgMessage { get { return NewMsgMessageProperty.GetValue(); } set { NewMsgMessageProperty.SetValue(value); } }

    readonly Property<bool> _privateIsLogTabProperty = new Property<bool>();
    public Property<bool> IsLogTabProperty { get { return _privateIsLogTabProperty; } }
    public bool IsLogTab { get { return IsLogTabProperty.GetValue(); } set { IsLogTabProperty.SetValue(value); } }

    public void OpenLogTab()
    {
        IsLogTab = true;
    }

    // Opening the window shows the log tab again and refreshes the inbox list.
    public void Init()
    {
        OpenLogTab();
        OnChangeColl.TryCall();
    }

    public void AddMsg(DefLogItemMsgContext msg)
    {
        DefLogItemMsgCol.Add(msg);
        OnChangeColl.TryCall();
    }

    public void SortMsg()
    {
        List<DefLogItemMsgContext> items = new List<DefLogItemMsgContext>();
        for (int i = 0; i < DefLogItemMsgCol.Count; i++)
        {
            items.Add(DefLogItemMsgCol.GetItem(i));
        }
        DefLogItemMsgCol.Clear();
        // OrderBy is stable, so rows of one time keep their order.
        foreach (DefLogItemMsgContext item in items.OrderBy(m => m.msgTime).ToList())
        {
            DefLogItemMsgCol.Add(item);
        }
        OnChangeColl.TryCall();
    }
}
