/*
 * Holds references to the main menu's UI objects and has no behaviour of its own. Unity serializes
 * these public fields, so they can be assigned in the editor.
 */
using System;
using System.Resources;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using Object = UnityEngine.Object;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.world.common;

public class StartMenuController : MonoBehaviour
{
	/// <summary>
	/// Left menu sections, one object each. LeftMenu below is a separate reference.
	/// </summary>
	public GameObject LeftMenuShips;
	public GameObject LeftMenuCups;
	public GameObject LeftMenuAttack;
	public GameObject LeftMenuChat;
	public GameObject LeftMenuCards;
	public GameObject LeftMenuBuild;
	public GameObject LeftMenuPlanet;
	/// <summary>
	/// Top-right area and its buttons, including shop, attack, friends, settings, clans and
	/// messages.
	/// </summary>
	public GameObject TopRight;
	public GameObject LeftMenu;
	public GameObject GemsPlus;
	public GameObject ShopBtn;
	public GameObject AttackBtn;
	public GameObject FriendsBtn;
	public GameObject SettingsBtn;
	public GameObject ClansBtn;
	public GameObject MessagesBtn;
	public GameObject RecBg;
	public GameObject PlayerNameBg;
	public GameObject GemsBtn;
	public GameObject PeopleBtn;
	public GameObject StarsSlider;
	public GameObject WinsInfo;
	/// <summary>
	/// Labels, slider and icon for gems, current level, experience, wins and builders.
	/// </summary>
	public UILabel GemsCount;
	public GameObject GemsIconGO;
	public UILabel CurrentLevel;
	public UISlider ExperienceSlider;
	public UILabel WinsCount;
	public UILabel BuilderNum;
	/// <summary>
	/// Resource bar rows and the gold bar.
	/// </summary>
	public GameObject ResourceBars;
	public GameObject ResourceBarsSecondRow;
	public GameObject GoldBar;
	public GameObject PlanetBtn;
	/// <summary>
	/// Edit-mode buttons, kept apart from the normal menu buttons, followed by the relogin button.
	/// </summary>
	public GameObject EditModeShopBtn;
	public GameObject EditModeConsoleBtn;
	public GameObject EditModeUnitsBtn;
	public GameObject EditModeReplayBtn;
	public GameObject EditModeCardsBtns;
	public GameObject ReloginBtn;
}
