/*
 * Describes one tab of the clan window: a label key, an open flag and a tab type. On click it
 * plays the tap sound and opens itself, closing every tab in the root context's clan window. It
 * then calls the clan window method that matches its type.
 */
using EZData;
using ru.albevex.orbix.unils.extensions;

public class ClanWindowTabContext : Context
{
    public enum TabType
    {
        JoinClan = 0,
        CreateClan = 1,
        SearchClan = 2,
        MyClan = 3,
        ViewClan = 4,
        TopClans = 5,
        TopPlayers = 6,
        Friends = 7,
        League = 8
    }

    /// <summary>
    /// Plain field rather than a bindable property; UpdatePages sets it when creating the tab.
    /// </summary>
    public TabType Type;

    // Backing field for NameKey
    private readonly Property<string> _privateNameKeyProperty = new Property<string>();

    public Property<string> NameKeyProperty
    {
        get { return _privateNameKeyProperty; }
    }

    public string NameKey
    {
        get { return NameKeyProperty.GetValue(); }
        set { NameKeyProperty.SetValue(value); }
    }

    // Backing field for IsOpen
    private readonly Property<bool> _privateIsOpenProperty = new Property<bool>();

    public Property<bool> IsOpenProperty
    {
        get { return _privateIsOpenProperty; }
    }

    public bool IsOpen
    {
        get { return IsOpenProperty.GetValue(); }
        set { IsOpenProperty.SetValue(value); }
    }

    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    /// <summary>
    /// Works on the root context's clan window Tabs rather than on a parent reference. Every tab
    /// there is closed before this one opens, so only this tab stays open when it belongs to that
    /// collection.
    /// </summary>
    public void SelectThisTab()
    {
        for (int i = 0; i < this.GetRootContext().ClanWindow.Tabs.Count; i++)
        {
            this.GetRootContext().ClanWindow.Tabs.GetItem(i).IsOpen = false;
        }

        IsOpen = true;
    }

    public void OnClickTab()
    {
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1,true);
        SelectThisTab();

        // A ViewClan tab does nothing further on click. Every other type calls its matching clan
        // window opener.
        switch (Type)
        {
            case TabType.JoinClan:
                this.GetRootContext().ClanWindow.OpenJoinClanTab();
                break;
            case TabType.CreateClan:
                this.GetRootContext().ClanWindow.OpenCreateClanTab();
                break;
            case TabType.SearchClan:
                this.GetRootContext().ClanWindow.OpenSearchClanTab();
                break;
            case TabType.MyClan:
                this.GetRootContext().ClanWindow.OpenMyClan();
                break;
            case TabType.ViewClan:
                break;
            case TabType.TopClans:
                this.GetRootContext().ClanWindow.OpenBestClansTab();
                    break;
            case TabType.TopPlayers:
                this.GetRootContext().ClanWindow.OpenBestPlayersTab();
                    break;
            case TabType.Friends:
                this.GetRootContext().ClanWindow.OpenFriendsTab();
                    break;
            case TabType.League:
                this.GetRootContext().ClanWindow.OpenLeagueTab();
                    break;
        }
    }
}
