/*
 * Gathers platform-specific services behind one interface. It gives the platform id and type, get
 * and set pairs for the login and the auth key, and supplies an input controller and a planet
 * zoomer. It also covers billing, social network selection, and hooks for planet load, town-hall
 * level changes and Update.
 */
using System.Collections.Generic;
using ru.albevex.orbix.billing;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.controllers;
using ru.albevex.orbix.input.zoom;
using ru.albevex.orbix.socialNetworks;

namespace ru.albevex.orbix.depend
{
	public interface IPlatformDependent
	{
		int GetVersionABTest();

		short GetPlatformId();

		string GetLogin();

		void SetLogin(string newLogin);

		IInputController GetInputManager(IInputManager manager);

		IZoomer GetPlanetZoomer();

		PlatformType GetPlatformType();

		string GetStoreURL();

		IBilling Billing { get; }

		ISocialNetwork GetCurrentSocialNetwork();

		bool IsLoggedInSocialNetwork();

		ISocialNetwork ChangeSocialNetwork(SocialNetworkType type);

		List<SocialNetworkType> GetAllSocialNetworkType();

		string GetAuthKey();

		void SetAuthKey(string val);

		void OnPlanetLoad();

		void OnChangeLevelTownHoll(int newLvl);

		void Update();
	}
}
