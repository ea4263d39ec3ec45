/*
 * Shows a message built from a server ConnectResult and acts on the user's answer. Init must run
 * first to store the result. Confirm saves the result's profile id and auth key as the login and
 * reconnects. Cancel goes back and calls the settings window's GoogleDisconect.
 */
using EZData;
using generated.com.albevex.orbix.messages.server;
using IoC;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.network;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.managers;
using System;

public class DiaologGoogleConnectContext : Context
{
    private ConnectResult cResult;

    #region Privates

    readonly Property<string> _privateTextProperty = new Property<string>();

    #endregion

    [Inject]
    public IPlatformDependent PlatformDependent { get; set; }

    [Inject]
    public IGameManager GameManager { private get; set; }

    [Inject]
    public IConnection MainConnection { private get; set; }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public String Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public void Init(ConnectResult connectResult)
    {
        cResult = connectResult;
        // The localized template receives the name as {0} and the town hall level as {1}.
        Text = String.Format( Localization.Localize("DialogGoogleConnectText"), 
                              connectResult.getName(), 
                              connectResult.getTownhallLevel() );
    }

    public void OnConfirmButtonClick()
    {
        // Login and auth key are both stored before Reconnect is called, so the reconnect runs
        // with the stored result's values.
        PlatformDependent.SetLogin(cResult.profileId.ToString());
        PlatformDependent.SetAuthKey(cResult.authKey);
        GameManager.Reconnect();
    }
    public void OnCancelButtonClick()
    {
        MainMenuController.Instance.Back();
        this.GetRootContext().SettingsWindow.GoogleDisconect();
    }
}
