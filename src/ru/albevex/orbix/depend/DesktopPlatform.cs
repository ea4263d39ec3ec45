/*
 * Desktop implementation of the platform services. Once injected, it creates its own billing
 * object and registers Facebook as the social network. It reads the login and auth key from
 * bundled text assets and writes new values to files in the data folder. It lazily creates one
 * mouse input controller and one mouse zoomer and caches them. Each frame it maps Home, Escape or
 * Menu presses to menu navigation.
 */
using generated.com.albevex.notify.message;
using System.IO;

namespace ru.albevex.orbix.depend
{
	using UnityEngine;

	using orbix.input.manager;
	using orbix.input.manager.controllers;
	using orbix.socialNetworks;
	using orbix.tutorial;
	using orbix.input.zoom;
	using orbix.world.model;

	public class DesktopPlatform : BasePlatform, IPlatformDependent
	{
		[IoC.Inject]
		public IProfiles Profiles { protected get; set; }

		[IoC.Inject]
		public ITutorialController TutorialController { protected get; set; }

		public ru.albevex.orbix.billing.IBilling Billing { get; private set; }

		public override void OnInject()
		{
			base.OnInject();

			// Billing is created here rather than by the container, then passed to the container
			// so its own injected members get filled.
			this.Billing = new billing.DesktopBilling();
			this.Container.Inject(this.Billing);
		}


		

		public override string GetLogin()
		{
			// Resources.Load returns null when no UserID text asset is bundled, so reading text
			// would then throw.
			var txt = Resources.Load<TextAsset>("UserID");
			return txt.text;
		}

		public void SetLogin(string newLogin)
		{
			// Overwrites the whole file with the new login.
			string path = Application.dataPath + "/resources/UserID.txt";
			File.WriteAllText(path, newLogin);
		}

		public string GetAuthKey()
		{
			var txt = Resources.Load<TextAsset>("AuthKey");
			return txt.text;
		}

		public void SetAuthKey(string val)
		{
			string path = Application.dataPath + "/resources/AuthKey.txt";
			File.WriteAllText(path, val);
		}


		public void OnPlanetLoad()
		{
		}

		public void OnChangeLevelTownHoll(int newLvl)
		{
		}

		public IInputController GetInputManager(IInputManager manager)
		{
			// Created on the first request and cached, so every caller shares one mouse
			// controller; the manager passed on later calls is ignored.
			if (this.inputController == null)
			{
				this.inputController = new ru.albevex.orbix.input.manager.controllers.InputControllerMouse(manager);
			}		
			return this.inputController;
		}
		private IInputController inputController;

		public IZoomer GetPlanetZoomer()
		{
			if (this.planetZoomer == null)
			{
				this.planetZoomer = new PlanetMouseZoomer();
				this.Container.Inject(this.planetZoomer);
			}

			return this.planetZoomer;
		}

		private IZoomer planetZoomer;

		public override string ToString()
		{
			return "DESKTOP";
		}

		public short GetPlatformId()
		{
			return 11;
		}

		public PlatformType GetPlatformType()
		{
			return PlatformType.Unity;
		}

		public string GetStoreURL()
		{
			return "http://www.game-studio.example/";
		}

		protected override void ConfigSocialNetworks()
		{
			var fbNetwork = new orbix.socialNetworks.FacebookNetwork();
			this.RegisterSocialNetwork(SocialNetworkType.Facebook, fbNetwork);
		}

		public void Update()
		{
			// GetKeyDown is true only on the frame the key goes down, so Back or the home dialog
			// fires once per press.
			if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
			{
				// The key is ignored while the tutorial runs or when the current planet is not a
				// UserPlanet.
				if (!TutorialController.IsActive && Profiles.CurrentPlanet is UserPlanet)
				{
					// Any state other than default(MainMenuState) counts as an open menu and gets
					// stepped back; at the default state the home dialog opens instead.
					if (MainMenuController.Instance.CurrentState != default(MainMenuState))
					{
						MainMenuController.Instance.Back();
					}
					else MainMenuController.Instance.ShowDialogHomeBtn();
				}
			}
		}
	}
}
