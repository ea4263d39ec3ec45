/*
 * Backs the settings window with bindable values: music and sound flags, the language list and
 * chosen language, social-network connection flags, the player's profile id and which page of the
 * window is shown. Init reads the injected platform and settings services, so it must run after
 * injection; it fills the language collection and copies the stored music and sound values.
 * InitConectedState separately copies the Google Play sign-in state and the login. The click
 * handlers flip the bound flags and write them back through the settings manager, or switch
 * CurrentPageId between the SettingsPages values. The Google Play path signs in, stores the
 * returned email and sends a Connect message whose reply either opens a connect dialog or undoes
 * the sign-in.
 */
using EZData;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.socialNetworks;
using ru.albevex.orbix.network;
using UnityEngine;
using ru.albevex.orbix.unils.extensions;

using ru.albevex.orbix.tutorial;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using ru.albevex.orbix.world.managers;
using IoC;
using ru.albevex.orbix.world.common;

/// <summary>
/// контекст для отображения окна с настройками
/// </summary>
public class SettingsWindowContext : Context
{
    /// <summary>
    /// Filled by the IoC container through the Inject attribute; each of these stays null until the
    /// container injects it, so Init and the handlers depend on injection having happened.
    /// </summary>
    [Inject]
    public IGameSettingsManager GameSettingsManager { get; set; }
    [Inject]
    public INdataContextFactory NdataContextFactory { get; set; }
    [Inject]
    public IPlatformDependent PlatformDependent { get; set; }
    [Inject]
    public IConnection MainConnection { private get; set; }
    [Inject]
    public IGameManager GameManager { private get; set; }
    [Inject]
    public ITutorialController TutorialController { private get; set; }

    /// <summary>
    /// Looked up on each access rather than cached, so it always follows whatever
    /// MainMenuController.Instance holds at that moment.
    /// </summary>
    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    /// <summary>
    /// Bound profile id text, set by InitConectedState from the platform login string.
    /// </summary>
    private readonly EZData.Property<string> _privateProfileIdProperty = new EZData.Property<string>();
    public EZData.Property<string> ProfileIdProperty
    {
        get { return _privateProfileIdProperty; }
    }

    public string ProfileId
    {
        get { return ProfileIdProperty.GetValue(); }
        set { ProfileIdProperty.SetValue(value); }
    }
    // перечисление страниц, которые можно отобразить в настройках
    public enum SettingsPages
    {
        /// <summary>
        /// Main is 0, LanguageSelection 1 and Credits 2; handlers cast these to int and store them
        /// in CurrentPageId, so the bound view must map the same numbers to its pages.
        /// </summary>
        Main,
        LanguageSelection,
        Credits
    };
        
    /// <summary>
    /// One FlagContext per entry in Localization.knownLanguages, added by Init; Init appends
    /// without clearing, so each call adds another full set.
    /// </summary>
    private readonly EZData.Collection<FlagContext> _privateLanguages = new EZData.Collection<FlagContext>();
    public EZData.Collection<FlagContext> Languages
    {
        get { return _privateLanguages; }
    }

    /// <summary>
    /// Starts as null and nothing in this class assigns it.
    /// </summary>
    public readonly EZData.VariableContext<ShopPageContext> CurrentPageEzVariableContext = new EZData.VariableContext<ShopPageContext>(default(ShopPageContext));
    public ShopPageContext CurrentPage
    {
        get { return CurrentPageEzVariableContext.Value; }
        set { CurrentPageEzVariableContext.Value = value; }
    }

    /// <summary>
    /// Defaults to 0, which is SettingsPages.Main, so the window opens on its main page.
    /// </summary>
    private readonly EZData.Property<int> _privateCurrentPageIdProperty = new EZData.Property<int>();
    public EZData.Property<int> CurrentPageIdProperty
    {
        get { return _privateCurrentPageIdProperty; }
    }

    public int CurrentPageId
    {
        get { return CurrentPageIdProperty.GetValue(); }
        set { CurrentPageIdProperty.SetValue(value); }
    }

    /// <summary>
    /// Starts true until Init copies the stored music setting.
    /// </summary>
    private readonly EZData.Property<bool> _privateMusicProperty = new EZData.Property<bool>(true);
    public EZData.Property<bool> MusicProperty
    {
        get { return _privateMusicProperty; }
    }

    public bool Music
    {
        get { return MusicProperty.GetValue(); }
        set { MusicProperty.SetValue(value); }
    }

    /// <summary>
    /// Starts true until Init copies the stored sound setting.
    /// </summary>
    private readonly EZData.Property<bool> _privateSoundProperty = new EZData.Property<bool>(true);
    public EZData.Property<bool> SoundProperty
    {
        get { return _privateSoundProperty; }
    }

    public bool Sound
    {
        get { return SoundProperty.GetValue(); }
        set { SoundProperty.SetValue(value); }
    }

    /// <summary>
    /// Set to true only inside the Facebook LogIn callback and back to false on logout.
    /// </summary>
    private readonly EZData.Property<bool> _privateFacebookConnectedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> FacebookConnectedProperty
    {
        get { return _privateFacebookConnectedProperty; }
    }

    public bool FacebookConnected
    {
        get { return FacebookConnectedProperty.GetValue(); }
        set { FacebookConnectedProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateGameCenterConnectedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> GameCenterConnectedProperty
    {
        get { return _privateGameCenterConnectedProperty; }
    }

    public bool GameCenterConnected
    {
        get { return GameCenterConnectedProperty.GetValue(); }
        set { GameCenterConnectedProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateGooglePlayConnectedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> GooglePlayConnectedProperty
    {
        get { return _privateGooglePlayConnectedProperty; }
    }
    public bool GooglePlayConnected
    {
        get { return GooglePlayConnectedProperty.GetValue(); }
        set { GooglePlayConnectedProperty.SetValue(value); }
    }

    /// <summary>
    /// Set by Init; true for every platform type except Ios.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsAndroidProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsAndroidProperty
    {
        get { return _privateIsAndroidProperty; }
    }

    public bool IsAndroid
    {
        get { return IsAndroidProperty.GetValue(); }
        set { IsAndroidProperty.SetValue(value); }
    }

    public readonly EZData.VariableContext<FlagContext> CurrentLanguageEzVariableContext = new EZData.VariableContext<FlagContext>(default(FlagContext));
    public FlagContext CurrentLanguage
    {
        get { return CurrentLanguageEzVariableContext.Value; }
        set { CurrentLanguageEzVariableContext.Value = value; }
    }
    // события, которые могут произойти в окне настроек
    public void Init()
    {
        // Any platform type other than Ios counts as Android here, so non-mobile platforms also
        // read as true.
        IsAndroid = PlatformDependent.GetPlatformType() != PlatformType.Ios;
        foreach (string lng in Localization.knownLanguages)
        {
            // Copies the loop variable so each lambda captures its own language; older C#
            // compilers shared one foreach variable across iterations, and every flag would then
            // see the last language.
            string lng1 = lng;
            // Build receives a factory lambda rather than an instance. The sprite name is "Lan_"
            // plus the language, e.g. a language named English gives Lan_English, and the display
            // name is localized from the key "Language" plus that name.
            Languages.Add(NdataContextFactory.Build<FlagContext>(() => new FlagContext
            {
                SpriteName = string.Format("Lan_{0}", lng1),
                languageInternalName = lng1,
                LanguageName = Localization.Localize("Language" + lng1)
            }));
        }

        // Built from the stored language so the selector shows it before the user picks anything;
        // the display name here is the language value's own text, not a localized label.
        CurrentLanguage = NdataContextFactory.Build<FlagContext>(() => new FlagContext
        {
            SpriteName = string.Format("Lan_{0}", GameSettingsManager.GetLanguage()),
            LanguageName = GameSettingsManager.GetLanguage().ToString()
        });

        // Re-applies the stored language through the settings manager, passing false as the second
        // argument.
        GameSettingsManager.ChangeLanguage(GameSettingsManager.GetLanguage(), false);

        // Overwrites the default true values with the stored audio settings.
        Music =  GameSettingsManager.GetMusic();
        Sound = GameSettingsManager.GetSound();
    }

    public void InitConectedState()
    {
        // Reads Unity's Social local user at call time, so it reflects whichever social platform
        // is active then.
        GooglePlayConnected = UnityEngine.Social.localUser.authenticated;
        ProfileId = PlatformDependent.GetLogin();
    }    
    //логин через facebook
    public void FacebookLogin()
    {
        // ChangeSocialNetwork switches the platform to Facebook and returns that network. The
        // connected flag is set only once the LogIn callback runs, its result argument is ignored,
        // and a connect request with a null argument follows.
        ISocialNetwork sNetwork = PlatformDependent.ChangeSocialNetwork(SocialNetworkType.Facebook);
        sNetwork.LogIn(rez =>
        {
            FacebookConnected = true;
            sNetwork.ConnectRequest(null);
        });
    }
    //выход из facebook
    public void FacebookLogout()
    {
        // Logs out only when the platform reports a logged-in social network, and logs out
        // whichever network is current; otherwise the flag stays as it is.
        if (PlatformDependent.IsLoggedInSocialNetwork())
        {
            PlatformDependent.GetCurrentSocialNetwork().LogOut();
            FacebookConnected = false;
        }
    }
    //обработчик выключения музыки
    public void OnMusicClick()
    {
        // Toggles the bound value first and then persists the new value, so view and stored
        // setting match; e.g. Music true becomes false and SetMusic(false) is called.
        Music = !Music;
        GameSettingsManager.SetMusic(Music);
    }
    //обработчик нажатия на выключение/включение звуков
    public void OnSoundClick()
    {
        // Same order as music: flip the bound flag, then store it.
        Sound = !Sound;
        GameSettingsManager.SetSound(Sound);
    }
    public void OnFacebookBtnClick()
    {
    }

    public void LoginGooglePlay()
    {
        // Does nothing when already connected; OnGooglePlayBtnClick routes that case to
        // GoogleDisconect.
        if (!GooglePlayConnected)
        {
            // The email requested here is used later as the socialId in the Connect message.
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration config =
new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
// requests the email address of the player be available.
// Will bring up a prompt for consent.
.RequestEmail()
.Build();

            // Registers the configuration and makes Play Games the active Unity Social platform;
            // this must come before the Social.Active check and Authenticate below.
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
            GooglePlayGames.PlayGamesPlatform.Activate();

            // Signs out an existing Play Games session first so Authenticate starts a fresh
            // sign-in.
            if (UnityEngine.Social.Active != null && UnityEngine.Social.Active is GooglePlayGames.PlayGamesPlatform)
            {
                ((GooglePlayGames.PlayGamesPlatform)UnityEngine.Social.Active).SignOut();
                Debug.Log("LoginGooglePlay - SignOut");
            }

            // Asynchronous: the callback gets the success flag, and everything below runs later,
            // after the sign-in flow finishes.
            UnityEngine.Social.localUser.Authenticate(success =>
            {
                GooglePlayConnected = success;                
                Debug.Log("LoginGooglePlay - GooglePlayConnected" + success);
                if (GooglePlayConnected)
                {
                    string email = GooglePlayGames.PlayGamesPlatform.Instance.GetUserEmail();
                    Debug.Log("LoginGooglePlay - email" + email);
                    // With no email nothing is stored or sent, while GooglePlayConnected stays
                    // true.
                    if (!string.IsNullOrEmpty(email))
                    {                        
                        // The failure branch and GoogleDisconect reset this key to an empty
                        // string.
                        PlayerPrefs.SetString("LoginEmail", email);

                        // While the tutorial is active, the session key is cleared before the
                        // Connect message goes out.
                        if (TutorialController.IsActive)
                        {
                            MainConnection.SetSessionKey(null);
                        }


                        Debug.Log("LoginGooglePlay - SendMessage" + email);
                        // profileId is parsed from the platform login, so int.Parse throws when
                        // the login is not a whole number, e.g. an empty login. The reply handler
                        // runs once the server answers.
                        MainConnection.SendMessage(new Connect { socialAuthKey = "123", platformId = PlatformDependent.GetPlatformId(), socialId = email, profileId = int.Parse(PlatformDependent.GetLogin()) }, cmd =>
                        {
                            // Any reply that is not a ConnectResult is ignored.
                            var result = cmd as ConnectResult;
                            if (result != null)
                            {
                                Debug.Log("LoginGooglePlay - result = " + result.result);
                                // Result 0 keeps the sign-in. If the server's profile id differs
                                // from the local login, e.g. 42 against "17", the connect dialog
                                // is initialised with the result and the menu switches to it;
                                // equal ids change nothing further.
                                if (result.result == 0)
                                {
                                    if (result.profileId.ToString() != PlatformDependent.GetLogin())
                                    {
                                        Debug.Log("LoginGooglePlay - show DiaologGoogleConnect");
                                        this.GetRootContext().DiaologGoogleConnect.Init(result);
                                        mmController.ChangeState(MainMenuState.DiaologGoogleConnect);
                                    }
                                }
                                else
                                {
                                    // Any non-zero result undoes the sign-in by signing out and
                                    // clearing the flag and stored email; only result 1 also shows
                                    // a red message formatted with the local login.
                                    Debug.Log("LoginGooglePlay - SignOut 2");
                                    ((GooglePlayGames.PlayGamesPlatform)UnityEngine.Social.Active).SignOut();
                                    GooglePlayConnected = false;
                                    PlayerPrefs.SetString("LoginEmail", string.Empty);
                                    if (result.result == 1)
                                    {
                                        MainMenuController.Instance.ShowMessageRed(string.Format(Localization.Get("NotificationAccountMail"), PlatformDependent.GetLogin()));
                                    }
                                }
                            }
                        });
                    }
                }
            });
        }
    }

    public void OnGooglePlayBtnClick()
    {
        // One button toggles: sign in when disconnected, sign out when connected.
        if (!GooglePlayConnected)
        {
            LoginGooglePlay();
        }
        else
        {
            GoogleDisconect();
        }
    }

    public void GoogleDisconect()
    {
        // Signs out only when Play Games is the active social platform, but the flag and stored
        // email are cleared in every case.
        if (UnityEngine.Social.Active != null && UnityEngine.Social.Active is GooglePlayGames.PlayGamesPlatform)
        {
            ((GooglePlayGames.PlayGamesPlatform)UnityEngine.Social.Active).SignOut();
        }
        GooglePlayConnected = false;
        PlayerPrefs.SetString("LoginEmail", string.Empty);
    }

    public void OnGameCenterBtnClick()
    {
        // Only flips the bound flag; no Game Center call is made here.
        GameCenterConnected = !GameCenterConnected;
    }    
    //переключение на выбор языка
    public void OnLanguageClick()
    {
        // Only the page id changes; the view decides what each id shows.
        CurrentPageId = (int)SettingsPages.LanguageSelection;
    }
    //открытие окна с авторами
    public void OnCreditsClick()
    {
        CurrentPageId = (int)SettingsPages.Credits;
    }
    //закрытие окна с авторами
    public void OnBackBtnClick()
    {
        CurrentPageId = (int)SettingsPages.Main;
    }
    //закрытие окна с настройками
    public void OnCloseBtnClick()
    {
        // Resets to Main before leaving, so reopening the window starts on its main page, then
        // steps the main menu back.
        CurrentPageId = (int)SettingsPages.Main;
        mmController.Back();
    }
}
