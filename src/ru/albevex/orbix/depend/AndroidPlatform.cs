/*
 * Android platform layer. On injection it creates AndroidBilling and hooks push registration to
 * the planet-loaded event. When a planet loads it starts Google Play Games sign-in if a login
 * email was stored and resends any purchase verification left in PlayerPrefs. It creates the touch
 * input controller and planet zoomer on first request, keeps the login in PlayerPrefs, and maps
 * the Home, Escape and Menu keys to menu navigation.
 */
using UnityEngine;
using ru.albevex.orbix.socialNetworks;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.zoom;
using Assets.Common.Utils;
using ru.albevex.orbix.billing;
using ru.albevex.orbix.input.manager.controllers;

namespace ru.albevex.orbix.depend
{
    using UnityEngine.SocialPlatforms;
    using generated.com.albevex.payment.messages;
    using ru.albevex.orbix.network;

    public class AndroidPlatform : BasePlatform, IPlatformDependent
    {
        private string accountId;
        private IInputController inputController;
        private IZoomer planetZoomer;

        /// <summary>
        /// The BasePlatform constructor runs before this body, and it has already called
        /// ConfigSocialNetworks.
        /// </summary>
        public AndroidPlatform()
        {
            accountId = null;
        }

        [IoC.Inject]
        public world.managers.IGameManager GameManager { private get; set; }
        [IoC.Inject]
        public IConnection MainConnection { private get; set; }
        [IoC.Inject]
        public world.model.IProfiles Profiles { protected get; set; }
        [IoC.Inject]
        public tutorial.ITutorialController TutorialController { protected get; set; }

        public IBilling Billing { get; private set; }

        public string GetAuthKey()
        {
            // Returns "0" when no key has been stored.
            return PlayerPrefs.GetString("GetAuthKey", "0");
        }

        public void SetAuthKey(string val)
        {
            PlayerPrefs.SetString("GetAuthKey", val);
        }
        #region IPlatformDependent


        public void OnPlanetLoad()
        {
            // Sign-in starts only when the local user is not authenticated and a non-empty
            // LoginEmail was saved; the result callback ignores the outcome.
            if (!Social.localUser.authenticated && !string.IsNullOrEmpty(PlayerPrefs.GetString("LoginEmail", string.Empty)))
            {
                GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().RequestEmail().Build();
                GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
                GooglePlayGames.PlayGamesPlatform.Activate();
                Social.localUser.Authenticate(success => { });
            }

            // The pair written by AndroidBilling.onPurchased and still present means that purchase
            // has not been confirmed; it is resent only when both values are non-empty.
            var dicToken = PlayerPrefs.GetString("inAppVerifyToken", string.Empty);
            var itemId = PlayerPrefs.GetString("inAppVerifyPurchasedItem", string.Empty);
            if(dicToken != string.Empty && itemId != string.Empty)
                Billing.SendVerifyInappPurchase(itemId, dicToken);
        }

        public void TrySocialConnect()
        {
        }

        public void OnChangeLevelTownHoll(int newLvl)
        {
            // Triggers only on reaching exactly level 3 while not signed in to Google Play.
            if (newLvl == 3 && Social.localUser.authenticated == false)
            {
                var rootContext = RootModel.instance.rootContext;
                rootContext.SettingsWindow.LoginGooglePlay();
            }
        }

        #endregion
        /// <summary>
        /// Billing is created here, so it is null until injection, and OnPlanetLoad depends on it.
        /// The container injection gives the billing its connection.
        /// </summary>
        public override void OnInject()
        {
            base.OnInject();

            Billing = new AndroidBilling();
            Container.Inject<IBilling>(Billing);

            GameManager.OnAfterPlanetLoaded += GCMRegister;
        }

        /// <summary>
        /// A login set during this run takes precedence; otherwise the stored accountId is read on
        /// every call, giving an empty string when none was saved.
        /// </summary>
        public override string GetLogin()
        {
            if (setLogin != string.Empty)
                return setLogin;
            accountId = PlayerPrefs.GetString("accountId", string.Empty);
            return accountId;
        }

        string setLogin = string.Empty;
        public void SetLogin(string newLogin)
        {
            PlayerPrefs.SetString("accountId", newLogin.ToString());
            setLogin = newLogin;
        }

        /// <summary>
        /// Created on the first call with that call's manager; later calls return the same
        /// controller and ignore their argument.
        /// </summary>
        public IInputController GetInputManager(IInputManager manager)
        {
            if (inputController == null)
            {
                inputController = new InputControllerTouch(manager);
            }
            return inputController;
        }

        /// <summary>
        /// Created and injected once, then reused on every call.
        /// </summary>
        public IZoomer GetPlanetZoomer()
        {
            if (planetZoomer == null)
            {
                planetZoomer = new PlanetTouchZoomer();
                Container.Inject<IZoomer>(planetZoomer);
            }
            return planetZoomer;
        }

        public override string ToString()
        {
            return "ANDROID";
        }

        public short GetPlatformId()
        {
            // Sent as platformId when registering for notifications.
            return 11;
        }

        public PlatformType GetPlatformType()
        {
            return PlatformType.Android;
        }

        public string GetStoreURL()
        {
            return "https://play.google.com/store/apps/details?id=com.albevex.orbix";
        }

        /// <summary>
        /// Initialises GCM only once and routes new registration ids to RegisterForNotify. A stored
        /// token is also resent on every planet load.
        /// </summary>
        void GCMRegister()
        {
            if(!GCM.isInited)
            {
                GCM.OnGetRegistrationId = RegisterForNotify;
                GCM.Init(MainMenuController.Instance);
            }
            string token = PlayerPrefs.GetString("TokenForNotify", string.Empty);
            if (!string.IsNullOrEmpty(token))
            {
                RegisterForNotify(token);
            }
        }

        void RegisterForNotify(string token)
        {
            Debug.LogWarning("send RegisterForNotify");
            // Stored so the token can be registered again on later planet loads without a new GCM
            // registration.
            PlayerPrefs.SetString("TokenForNotify", token);
            MainConnection.SendMessage(new generated.com.albevex.notify.message.RegisterForNotify
            {
                registrationId = token,
                sessionKey = MainConnection.GetSessinKey(),
                platformId = GetPlatformId(),
            });
        }

        /// <summary>
        /// Runs from the BasePlatform constructor, and Facebook is the only network registered.
        /// </summary>
        protected override void ConfigSocialNetworks()
        {
            var network = new FacebookNetwork();
            RegisterSocialNetwork(SocialNetworkType.Facebook, network);
        }

        public void Update()
        {
            // Home, Escape and Menu act only outside the tutorial and on a UserPlanet. With a menu
            // open they go back one step; otherwise they show the home dialog.
            if (UnityEngine.Input.GetKeyDown(KeyCode.Home) ||
                UnityEngine.Input.GetKeyDown(KeyCode.Escape) ||
                UnityEngine.Input.GetKeyDown(KeyCode.Menu))
            {
                if (!TutorialController.IsActive && Profiles.CurrentPlanet is world.model.UserPlanet)
                {
                    if (MainMenuController.Instance.CurrentState != MainMenuState.None)
                    {
                        MainMenuController.Instance.Back();
                    }
                    else
                    {
                        MainMenuController.Instance.ShowDialogHomeBtn();
                    }
                }
            }
        }
    }
}
