/*
 * iOS implementation of the platform services. Once injected, it creates and injects the iOS
 * billing object and subscribes push registration to the game manager's planet-loaded event. The
 * login comes from a value set at run time, or else from the device identifier. The auth key is
 * kept in PlayerPrefs. The touch input controller and the touch zoomer are created on first
 * request and cached. Notification registration sends the token with the session key and platform
 * id over the main connection.
 */
using generated.com.albevex.notify.message;

namespace ru.albevex.orbix.depend
{
	using network;
	using billing;
	using orbix.input.manager;
	using orbix.input.manager.controllers;
	using socialNetworks;
	using orbix.input.zoom;
	using orbix.world.managers;

	using UnityEngine;

	public class IosPlatform : BasePlatform, IPlatformDependent
	{
		[IoC.Inject]
		public IGameManager GameManager { private get; set; }

		[IoC.Inject]
		public IConnection MainConnection { private get; set; }

		public IBilling Billing { get; private set; }

		public override void OnInject()
		{
			base.OnInject();

			this.Billing = new ru.albevex.orbix.billing.IosBilling();
			this.Container.Inject(this.Billing);

			// Push registration hooks into the planet-loaded event, so it runs after each planet
			// load rather than at injection.
			this.GameManager.OnAfterPlanetLoaded += RegisterPushNotification;
		}




		private string setLogin = string.Empty;

		public override string GetLogin()
		{
			// A login set through SetLogin takes precedence; until one is set, the device's unique
			// identifier is used.
			if (this.setLogin != string.Empty)
				return this.setLogin;

			return UnityEngine.SystemInfo.deviceUniqueIdentifier;
		}

		public void SetLogin(string newLogin)
		{
			setLogin = newLogin;
		}

		public string GetAuthKey()
		{
			// Stored in PlayerPrefs under the key "GetAuthKey"; "0" comes back when nothing has
			// been saved.
			return UnityEngine.PlayerPrefs.GetString("GetAuthKey", "0");
		}
    	
		public void SetAuthKey(string val)
		{
			UnityEngine.PlayerPrefs.SetString("GetAuthKey", val);
		}

		public void OnPlanetLoad()
		{
		}

		public void OnChangeLevelTownHoll(int newLvl)
		{
		}


		public IInputController GetInputManager(IInputManager manager)
		{
			if (this.inputController == null)
			{
				this.inputController = new ru.albevex.orbix.input.manager.controllers.InputControllerTouch(manager);
			}

			return this.inputController;
		}

		private IInputController inputController;

		public IZoomer GetPlanetZoomer()
		{
			if (this.planetZoomer == null)
			{
				this.planetZoomer = new PlanetTouchZoomer();
				this.Container.Inject(this.planetZoomer);
			}

			return this.planetZoomer;
		}

		private IZoomer planetZoomer;

		public override string ToString()
		{
			return "IOS";
		}



		public short GetPlatformId()
		{
			return 10;
		}

		public PlatformType GetPlatformType()
		{
			return PlatformType.Ios;
		}

		public string GetStoreURL()
		{
			return "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";
		}

		private void RegisterPushNotification()
		{
		}

		private void RegisterForNotify(string token)
		{
			Debug.LogWarning("send RegisterForNotify");

			// The session key is read from the same connection the message goes out on, together
			// with this platform's id.
			MainConnection.SendMessage(new RegisterForNotify() 
			{
				registrationId = token, 
				sessionKey = MainConnection.GetSessinKey(),
				platformId = GetPlatformId()
			});
		}

		protected override void ConfigSocialNetworks()
		{
			RegisterSocialNetwork(SocialNetworkType.Facebook, new FacebookNetwork());
		}

		public void Update()
		{
		}
	}
}
