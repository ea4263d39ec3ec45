/*
 * Sends each log line to every debug page that accepts its type, and asks the view to redraw only
 * when the page being shown received the line. Pages, Emails, CurrentPage and SelectedMail are
 * bound for the window's views. RefreshWindow is static, so every instance raises the same
 * handlers.
 */
using System;
using Assets.Common.Extensions;
using EZData;

/// <summary>
/// The debug window: log pages by type, the selected page and address, and the id of the running PvP battle.
/// </summary>
public class DebugWindowContext : Context
{
    // Raised when the lines of the page shown change, so DebugScroll rebuilds.
    public static Action RefreshWindow;

    readonly Collection<DebugPageContext> _privatePages = new Collection<DebugPageContext>(false);
    public Collection<DebugPageContext> Pages { get { return _privatePages; } }

    readonly Collection<DebugMailItemContext> _privateEmails = new Collection<DebugMailItemContext>(false);
    public Collection<DebugMailItemContext> Emails { get { return _privateEmails; } }

    public readonly VariableContext<DebugPageContext> CurrentPageEzVariableContext = new VariableContext<DebugPageContext>(default(DebugPageContext));
    public DebugPageContext CurrentPage { get { return CurrentPageEzVariableContext.Value; } set { CurrentPageEzVariableContext.Value = value; } }

    public readonly VariableContext<DebugMailItemContext> SelectedMailEzVariableContext = new VariableContext<DebugMailItemContext>(default(DebugMailItemContext));
    public DebugMailItemContext SelectedMail { get { return SelectedMailEzVariableContext.Value; } set { SelectedMailEzVariableContext.Value = value; } }

    readonly Property<long> _privateBattleIdProperty = new Property<long>();
    public Property<long> BattleIdProperty { get { return _privateBattleIdProperty; } }
    public long BattleId { get { return BattleIdProperty.GetValue(); } set { BattleIdProperty.SetValue(value); } }

    public void SelectPage(DebugPageContext page)
    {
        CurrentPage = page;
        // Selecting a page always raises RefreshWindow, even when that page was already current.
        RefreshWindow.TryCall();
    }

    public void SelectMail(DebugMailItemContext mail)
    {
        SelectedMail = mail;
    }

    public void AddLog(OrbixLogType type, string text)
    {
        // shown records whether any receiving page is the current one, so at most one refresh is
        // raised per line.
        bool shown = false;
        for (int i = 0; i < Pages.Count; i++)
        {
            DebugPageContext page = Pages.GetItem(i);
            // Example: with one page of type T and one of type All, a line of type T is added to
            // both, while a line of any other type is added only to the All page.
            if (page.logType == type || page.logType == OrbixLogType.All)
            {
                // Each page gets its own StringPropertyContext, with the type name in Name and the
                // text in Value, so the All page keeps each line's type.
                page.Messages.Add(new StringPropertyContext { Name = type.ToString(), Value = text });
                shown |= page == CurrentPage;
            }
        }
        if (shown)
        {
            RefreshWindow.TryCall();
        }
    }
}
