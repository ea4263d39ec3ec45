/*
 * Loads UI pages and registers them with MainMenuController in two phases. LoadBeforePlanet sets
 * up the debug, reconnect and dialog windows at once and the start-menu controls after the frame
 * ends, then calls OnCompleat three seconds later. LoadAfterPlanet, subscribed in OnInject to
 * GameManager.OnAfterPlanetLoaded, loads comics, windows, mission map, chat or edit-mode shop, and
 * the shop, once. Every page goes through LoadPage, which reuses a child of the given parent with
 * the page's name or instantiates the prefab from Resources.
 */
namespace ru.albevex.orbix.gui
{

    using IoC;
    using UnityEngine;
    using ru.albevex.orbix.world.managers;
    using ru.albevex.orbix.settings;
    using Assets.Common.Extensions;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.tutorial;
    
  
    public class MenuBuilder : IInitialize, IMenuBuilder
    {

        /// <summary>
        /// Set at the end of LoadAfterPlanet and checked there, so the after-planet pages load only
        /// once.
        /// </summary>
        public bool isLoaded { get; private set; }

        [Inject]
        public IGameManager GameManager {protected get; set; }

        [Inject]
        public ITutorialController TutorialController { protected get; set; }


        /// <summary>
        /// Called from the start-menu coroutine after its three-second wait.
        /// </summary>
        public Action OnCompleat { get; set;}

      protected MainMenuController mmController{get{return MainMenuController.Instance;}}
        

        /// <summary>
        /// Needs GameManager already injected, since it subscribes to its event.
        /// </summary>
        public void OnInject()
        {
            GameManager.OnAfterPlanetLoaded += LoadAfterPlanet;
        }

        public void LoadBeforePlanet()
        {
            LoadDebugWindow();
            LoadReconnectPrompt();
            LoadDialogWindow();

            // Runs on MainMenuController because this class is not a MonoBehaviour and cannot
            // start coroutines itself.
            MainMenuController.Instance.StartCoroutine(LoadStartMenuControlsEnumerator());

        }
    
        IEnumerator LoadStartMenuControlsEnumerator()
        {

            // Loads the start controls only after the current frame ends, then sets the default
            // mask after them.
            yield return new WaitForEndOfFrame();

            LoadStartMenuControls();
            MainMenuController.Instance.SetDefaultMask();


            yield return new WaitForSeconds(3);
            OnCompleat.TryCall();

        }

        /// <summary>
        /// Edit mode loads EditModeShop instead of Chat; the regular Shop loads in both modes.
        /// isLoaded and SetIsLoaded are set only after every page is registered.
        /// </summary>
        void LoadAfterPlanet()
        {
            if(!isLoaded)
            {
                LoadComix();
                LoadWindows();
                LoadMissionMap();
                if(!Settings.IS_EDIT_MODE)
                {
                   LoadChat();
                }else
                {
                    LoadEditModeShop();
                }

                LoadShop();

                MainMenuController.Instance.SetDefaultMask();

                isLoaded = true;
                MainMenuController.Instance.SetIsLoaded();
            }
        }



        void LoadStartMenuControls()
        {
            GameObject menu_phase1 = null;

            if(!Settings.IS_EDIT_MODE)
            {
                // Edit mode uses a different start-menu page; either one is active from the start,
                // while the visit, attack and PVP controls start hidden.
                menu_phase1 = LoadPage(SharedObjects.Instance.GuiMainMenu, "StartMenuControls", true);
            }else
            {
                menu_phase1 = LoadPage(SharedObjects.Instance.GuiMainMenu, "EditModeStartMenuControls", true);
            }
         


            GameObject visit_phase1 = LoadPage(SharedObjects.Instance.GuiMainMenu, "VisitMenuControls", false);
            GameObject attack_phase1 = LoadPage(SharedObjects.Instance.GuiMainMenu, "Attack", false);
            GameObject attack_pvp = LoadPage(SharedObjects.Instance.GuiMainMenu, "AttackPVP", false);
            mmController.RegisterControls(menu_phase1, visit_phase1, attack_phase1, attack_pvp);

            GameObject pop_up_info = LoadPage(SharedObjects.Instance.GuiMainMenu, "PopUpInfo", false);
            mmController.RegisterPopUpInfo(pop_up_info);
        }

       

        void LoadWindows()
        {
            // Each GenerateMenuPage value's name doubles as the page name, so a new window needs
            // an enum value and a page with that same name.
            Array allPages = Enum.GetValues(typeof(GenerateMenuPage));
            foreach (GenerateMenuPage item in allPages)
            {
                string fname = item.ToString();
                GameObject f = LoadPage(SharedObjects.Instance.GuiWindows, fname, false);
                mmController.RegisterWindow(item, f);
            }
        }

        void LoadComix()
        {
            GameObject o = LoadPage(SharedObjects.Instance.GuiWindows, "Comix", true);
            mmController.RegisterComix(o);

			// The tutorial is initialised right after the comic page is registered.
			TutorialController.Init();

        }

        void LoadDebugWindow()
        {
            GameObject o = LoadPage(SharedObjects.Instance.GuiWindows, "Debug", false);
            mmController.RegisterDebug(o);
        }

        void LoadMissionMap()
        {
            GameObject o = LoadPage(SharedObjects.Instance.GuiWindows, MainMenuState.MissionsWin.ToString(), true);
            mmController.RegisterMissionMap(o);
        }

        void LoadClanWarsMap()
        {
            GameObject o = LoadPage(SharedObjects.Instance.GuiWindows, MainMenuState.ClanWarsMap.ToString(), true);
            mmController.RegisterClanWarsMap(o);
        }


        void LoadDialogWindow()
        {
            GameObject o = LoadPage(SharedObjects.Instance.GuiWindows, "DialogWindow", false);
            mmController.RegisterDialogWindow(o);
        }

        void LoadReconnectPrompt()
        {
            GameObject o = LoadPage(SharedObjects.Instance.GuiWindows, "ReconnectPrompt", false);
            mmController.RegisterReconnectPrompt(o);
        }

        void LoadChat()
        {          
            GameObject o = LoadPage(SharedObjects.Instance.GuiMainMenu, "Chat", true);
            mmController.RegisterChat(o);
        }

        void LoadShop()
        {          
            GameObject o = LoadPage(SharedObjects.Instance.GuiMainMenu, "Shop", false);
            mmController.RegisterShop(o);
        }

        void LoadEditModeShop()
        {          
            GameObject o = LoadPage(SharedObjects.Instance.GuiMainMenu, "EditModeShop", false);
            mmController.RegisterEditModeShop(o);
        }


        /// <summary>
        /// Looks for a child with this name under the parent first; only when none exists does it
        /// load UIPages/name from Resources, attach it under the parent with reset position, scale
        /// and rotation, and rename it. The rename drops Unity's (Clone) suffix, so a later call
        /// with the same name finds the page instead of instantiating again. If neither the child
        /// nor the resource exists, page stays null and SetActive throws.
        /// </summary>
        GameObject LoadPage(Transform parant, string name, bool isActive = false)
        {
            GameObject page = null;
            Transform t = parant.Find(name);
            if (t == null)
            {
                UnityEngine.Object obj = Resources.Load("UIPages/" + name);
                if (obj != null)
                {
                    page = (GameObject)GameObject.Instantiate(obj);
                    if (page != null)
                    {
                        page.transform.parent = parant;
                        page.transform.localPosition = Vector3.zero;
                        page.transform.localScale = new Vector3(1, 1, 1);
                        page.transform.rotation = Quaternion.identity;
                        page.name = name;
                    }
                }
            }
            else
            {
                page = t.gameObject;
            }
            page.SetActive(isActive);
            return page;
        }

    }
}
