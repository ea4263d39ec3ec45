/*
 * Builds and lays out the context popup for whatever the sector UI has selected. Start injects
 * dependencies, maps each prototype's button class to its prefab and subscribes Show and Hide to
 * the sector UI's selection events. Show hides first, then picks a button set from the selection:
 * space core, building state, prototype, move mode, obstacle or empty sector. Each AddButton call
 * creates a button once, caches it by type and queues its type in currentButtons. ShowButtons then
 * fades the panel in, and a coroutine sorts the queued buttons by priority and reveals them one by
 * one in a row centred on the container.
 */
using Assets.GUI.src.PopupSrc;
using IoC;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using src.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace src.PopupSrc
{
    public class PopupManager : MonoBehaviour, IPopupManager
    {
        /// <summary>
        /// The setters are public so the injector can fill these properties, while reads stay
        /// inside this class.
        /// </summary>
        [Inject]
        public ISectorUIManager SectorUIManager
        {
            private get;
            set;
        }

        [Inject]
        public IContainer Container
        {
            private get;
            set;
        }

        [Inject]
        public IGameManager GameManager
        {
            private get;
            set;
        }

        [Inject]
        public IProfiles Profiles
        {
            private get;
            set;
        }
        [Inject]
        public ITutorialController TutorialController
        {
            private get;
            set;
        }
        [Inject]
        public ClanModel MyClan
        {
            private get;
            set;
        }
        public UILabel nameLbl;
        public GameObject btnContainer;
        /// <summary>
        /// Button prefabs, each carrying a PopupButtonBase subclass that Start uses as its lookup
        /// key.
        /// </summary>
        public GameObject[] buttonPrototypes;
        private TweenAlpha tweenAlpha;

        private const float BaseWaitForSeconds = 0.1f;

        /// <summary>
        /// Set by Show and cleared by Hide; Hide does its teardown only while this is set.
        /// </summary>
        private bool isActive;

        /// <summary>
        /// Buttons are placed btnWidth + deltaWidth apart, which is 122 units with these defaults.
        /// </summary>
        public float btnWidth = 112;
        public float deltaWidth = 10;

        readonly Dictionary<Type, GameObject> buttonsPrefabs = new Dictionary<Type, GameObject>();
        /// <summary>
        /// Cache of created buttons; each type is instantiated at most once and reused by every
        /// later show.
        /// </summary>
        readonly Dictionary<Type, PopupButtonBase> buttonsGameObjects = new Dictionary<Type, PopupButtonBase>();
        /// <summary>
        /// Types queued for the current show, in add order; Hide clears it.
        /// </summary>
        readonly List<Type> currentButtons = new List<Type>();

        void Start()
        {
            // Injection has to come before the subscriptions below, because they read
            // SectorUIManager.
            MonoInjection.Inject(this);

            foreach (var btn in buttonPrototypes)
            {
                // The key is the concrete component type, so two prototypes with the same button
                // class make Dictionary.Add throw.
                buttonsPrefabs.Add(btn.GetComponent<PopupButtonBase>().GetType(), btn);
            }
            tweenAlpha = GetComponent<TweenAlpha>();


            // Show handles both a new selection and a changed sector, and because it calls Hide
            // first, the popup is rebuilt from scratch each time.
            SectorUIManager.OnTerrainSelected += Show;
            SectorUIManager.OnTerrainUnselected += Hide;
            SectorUIManager.OnSelectedSectorChanged += Show;
        }

        /// <summary>
        /// Queues button type T for the current show. It returns without queuing on a visited
        /// planet for anything but the info button, or during a tutorial that does not list T.
        /// </summary>
        void AddButton<T>() where T : PopupButtonBase
        {
            var type = typeof(T);
            //если посещаем базу - можно только смотреть инфу. Для атаки нужно создавать свою
            if (Profiles.CurrentPlanet is VisitPlanet && type != typeof(PopupButtonInfo))
                return;

            if (TutorialController.IsActive)
            {
                List<Type> availableBtns = TutorialController.GetAvailablePopUpBtns();
                if (availableBtns.IndexOf(type) == -1)
                    return;
            }

            if (!buttonsGameObjects.ContainsKey(type))
            {
                // On first use the button is created under btnContainer from its prefab, injected,
                // cached and kept inactive until the reveal coroutine places it. The
                // buttonsPrefabs lookup throws if no prototype of T was assigned.
                GameObject go = NGUITools.AddChild(btnContainer, buttonsPrefabs[type]);
                T button = go.GetComponent<T>();
                Container.Inject(button);
                buttonsGameObjects.Add(type, button);
                go.SetActive(false);
            }
            buttonsGameObjects[type].gameObject.transform.localPosition = Vector3.zero;
            currentButtons.Add(type);

            // The tutorial is told about every queued button, whether newly created or taken from
            // the cache.
            if (TutorialController.IsActive)
                TutorialController.OnAddPopUpBtn(buttonsGameObjects[type]);
        }


        /// <summary>
        /// Reads the cache only, so it can return a button made in an earlier show even if
        /// AddButton just skipped it; it returns null only when T was never created.
        /// </summary>
        T GetInstantiatedButton<T>() where T : PopupButtonBase
        {
            var type = typeof(T);
            if (buttonsGameObjects.ContainsKey(type))
            {
                PopupButtonBase btn = buttonsGameObjects[type];
                return btn as T;
            }

            return null;
        }

        public void Show()
        {
            // Hide empties currentButtons so buttons from the previous selection do not carry
            // over; it also sets VisitBattleCards.Show to true, which the next line turns back
            // off.
            Hide();
            this.GetRootContext().VisitBattleCards.Show = false;
            // No selected sector means a space object. A Core layer gets core buttons. Any other
            // object reaches ShowButtons with an empty list. No object at all returns early with
            // the popup hidden and VisitBattleCards left off.
            if (SectorUIManager.GetSelectedSector() == null)
            {
                //выбран космос
                ISelectedObj obj = SectorUIManager.GetSelectedObj();
                if (obj != null)
                {
                    if (obj.GetSectorLayerType() == SectorLayerType.Core)
                        AddCoreButtons();
                }
                else
                    return;
            }
            else
            {
                IBuilding building = SectorUIManager.GetSelectedSector().GetBuilding();
                if (!Equals(building, null))
                {
                    bool isBuilt = false;
                    // If reading the state throws, the error is logged and the building is treated
                    // as not built, so it goes on to the prototype, move or standard branches.
                    try
                    {
                        isBuilt = (building.GetState() == BuildingState.IsBuilt);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(Equals(building, null));
                        Debug.LogError(building);
                        Debug.LogError(e);
                    }
                   
                    // Only the IsBuilt state gets the process buttons; every other state falls
                    // through to the prototype, move and standard checks.
                    if (isBuilt)
                    {
                        //апгрейд улучшение уже запущен
                        AddProccessButton();
                    }
                    else
                    {
                        //здание готово
                        if (SectorUIManager.GetSelectedSector().IsPrototype)
                        {
                            //выбранно строительство
                            if (GameManager.GetCurrentState() == GameState.Building)
                                AddPrototypeButtons();
                            else
                            {
                                AddPrototypeButtonsAttack();
                                //логика не включает кнопки Upgrade и CastleInfo поэтому достаточно только кнопок для подтверждения строительства
                            }
                        }
                        else if (SectorUIManager.GetSelectedSector().IsInMoveMode)
                        {
                            //выбрано перемещение
                            AddMoveButtons();
                        }
                        else
                        {
                            AddStandartButtons();
                            // Adds one extra button set by building kind. The checks run in this
                            // order and only the first match counts.
                            if (BuildingType.buildings[building.GetId()].IsProduction())
                                AddCollectButton();
                            else if (BuildingType.buildings[building.GetId()].IsArmyCamp())
                                AddOpenDeckSetting();
                            else if (BuildingType.buildings[building.GetId()].IsAlchemist())
                                AddAlchemist();
                            else if (BuildingType.buildings[building.GetId()].IsBarracks())
                                AddBarracks();
                            else if (BuildingType.buildings[building.GetId()].IsArmory())
                                AddArmory();
                            else if (BuildingType.buildings[building.GetId()].IsDefense())
                                AddChangeWeapon();
                        }
                    }
                }
                else
                {
                    // A sector with no building: an island prototype gets the confirm and cancel
                    // pair; an obstacle id other than -1 gets the process or remove buttons
                    // depending on the obstacle's state; anything else gets info and build.
                    if (Profiles.CurrentPlanet.IsIslandPrototype )
                    {
                        if (GameManager.GetCurrentState() == GameState.Building)
                            AddPrototypeButtons();
                        else
                        {
                            AddPrototypeButtonsAttack();
                        }
                    }
                    else if (SectorUIManager.GetObstacleId() != -1)
                    {
                        BuildingState buildingState = SectorUIManager.GetObstacle().GetState();
                        if (buildingState == BuildingState.IsBuilt)
                            AddProccessButton();
                        else
                            AddRemoveObstacleButton();
                    }
                    else
                    {
                        AddEmptySectorButtons();
                    }
                }
            }


            // Runs for every branch that did not return, even when nothing was queued.
            ShowButtons();
            isActive = true;
        }

        /// <summary>
        /// Always turns VisitBattleCards back on, but the teardown runs only while a popup is
        /// showing. StopAllCoroutines halts a reveal still in progress, so partly shown buttons are
        /// switched off with the rest.
        /// </summary>
        public void Hide()
        {
            this.GetRootContext().VisitBattleCards.Show = true;
            if (isActive)
            {
                DestroyTweenTime();
                StopAllCoroutines();
                foreach (var pair in buttonsGameObjects)
                {

                    pair.Value.gameObject.SetActive(false);

                }

                btnContainer.SetActive(false);

                currentButtons.Clear();

                isActive = false;
            }
        }

        /// <summary>
        /// Builds the label as name plus level: level 0 shows the ClanDestroyed text, and otherwise
        /// the CurrentLevel format is filled with the level from SectorUIManager.GetBuilding().
        /// </summary>
        void UpdateNameLbl()
        {
            IBuilding building = SectorUIManager.GetSelectedSector().GetBuilding();
            nameLbl.text = Localization.Localize(building.GetName());
            string levelText = string.Empty;
            if (building.GetLevel() != 0)
                levelText = string.Format(Localization.Localize("CurrentLevel"), SectorUIManager.GetBuilding().GetLevel());
            else
                levelText = Localization.Localize("ClanDestroyed");

            nameLbl.text += " " + levelText;

        }

        /// <summary>
        /// Info is always added. Clan buttons go to a clan castle above level 0. Upgrade is added
        /// when the building is not at max level and not in the IsBuilt state, with rebuild
        /// replacing it for a level-0 clan castle. Move goes to defence, army camp, decor, hub and
        /// armory, or to a clan castle above level 0. Edit mode adds an info variant. For example,
        /// a level-0 clan castle gets info and rebuild only.
        /// </summary>
        public void AddStandartButtons()
        {
            UpdateNameLbl();
            AddButton<PopupButtonInfo>();
            IBuilding building = SectorUIManager.GetSelectedSector().GetBuilding();
            if (BuildingType.buildings[building.GetId()].IsClanCastle() && building.GetLevel() != 0)
                AddClanButtons();
            if (!building.IsMaxLevel() && building.GetState() != BuildingState.IsBuilt)
            {
                if (!BuildingType.buildings[building.GetId()].IsClanCastle() || building.GetLevel() != 0)
                    AddButton<PopupButtonUpgrade>();
                else
                    AddButton<PopUpButtonRebuildClanCastle>();
            }

            if (BuildingType.buildings[building.GetId()].IsDefense()
                || BuildingType.buildings[building.GetId()].IsArmyCamp()
                || BuildingType.buildings[building.GetId()].IsDecorBuilding()
                || BuildingType.buildings[building.GetId()].IsHub()
                || BuildingType.buildings[building.GetId()].IsArmory())
            {
                AddButton<PopupButtonBuildingMove>();
            }
            else if (BuildingType.buildings[building.GetId()].IsClanCastle())
            {
                IArmyBuilding clanCastle = SectorUIManager.GetBuilding<IArmyBuilding>();
                if (clanCastle.GetLevel() > 0)
                    AddButton<PopupButtonBuildingMove>();
            }


            if (Settings.IS_EDIT_MODE)
            {
                if (building.GetBuildingType() == BuildingType.UnitHub)
                    AddButton<Assets.GUI.src.PopupSrc.PopUpEditModHubInfo>();
                else
                    AddButton<PopupEditModeInfo>();
            }
        }

        public void AddEmptySectorButtons()
        {
            nameLbl.text = Localization.Localize("BlankSector");
            AddButton<PopupButtonInfo>();
            AddButton<PopupButtonBuild>();
        }

        /// <summary>
        /// Disables any TweenTime on the name label instead of removing it.
        /// </summary>
        void DestroyTweenTime()
        {
            var t = nameLbl.GetComponent<TweenTime>();
            if (t != null)
                t.enabled = false;
        }

        public void AddCoreButtons()
        {
            nameLbl.text = Localization.Localize("CoreName");
            AddButton<PopupButtonInfo>();
            AddButton<PopupButtonCoreActivation>();
        }

        public void AddRemoveObstacleButton()
        {
            nameLbl.text = Localization.Localize(SectorUIManager.GetObstacle().GetObstacleType());
            AddButton<PopupButtonObstacleRemove>();
        }

        /// <summary>
        /// Cancel and finish-now are told what is in progress: Obstacle when the sector has no
        /// building, Upgrade when the building's level is 0, and Building otherwise. They are read
        /// back from the cache after AddButton, and the finish-now price is refreshed for the new
        /// type.
        /// </summary>
        public void AddProccessButton()
        {
            nameLbl.text = Localization.Localize(SectorUIManager.GetActiveSectorObject().GetName());
            AddButton<PopupButtonCancel>();
            AddButton<PopupButtonFinishNow>();

            BtnType btnType = BtnType.Obstacle;
            if (SectorUIManager.HasBuilding())
                btnType = SectorUIManager.GetBuilding().GetLevel() == 0 ? BtnType.Upgrade : BtnType.Building;

            PopupButtonCancel btnCancel = GetInstantiatedButton<PopupButtonCancel>();
            if (btnCancel != null)
                btnCancel.type = btnType;
            PopupButtonFinishNow fn = GetInstantiatedButton<PopupButtonFinishNow>();
            if (fn != null)
            {
                fn.type = btnType;
                fn.IsActive = true;
                fn.UpdatePriceLbl();
            }
        }

        public void AddCollectButton()
        {
            AddButton<PopupButtonCollect>();
            // The resource to collect is derived from the production building's type.
            ResourceType resType = BuildingType.GetResourceTypeByProductionBuilding(SectorUIManager.GetBuilding().GetBuildingType());
            PopupButtonCollect btnCollect = GetInstantiatedButton<PopupButtonCollect>();
            if (btnCollect != null)
                btnCollect.SetResourceType(resType);
        }

        public void AddPrototypeButtons()
        {
            // With no active sector object, the question names the island instead of a building.
            var activeSectorObject = SectorUIManager.GetActiveSectorObject();
            var displayName = string.Empty;
            if (activeSectorObject != null)
                displayName = Localization.Localize(activeSectorObject.GetName());
            else
                displayName = Localization.Localize("IslandName");
            nameLbl.text = string.Format(Localization.Get("BuildQuestion", true), displayName);
            AddButton<PopupButtonCancelNewBuilding>();
            AddButton<PopupButtonConfirmNewBuilding>();
        }

        /// <summary>
        /// Same label logic as AddPrototypeButtons; only the cancel and confirm button types
        /// differ, and Show uses this pair outside GameState.Building.
        /// </summary>
        public void AddPrototypeButtonsAttack()
        {
            var activeSectorObject = SectorUIManager.GetActiveSectorObject();
            var displayName = string.Empty;
            if (activeSectorObject != null)
                displayName = Localization.Localize(activeSectorObject.GetName());
            else
                displayName = Localization.Localize("IslandName");
            nameLbl.text = string.Format(Localization.Get("BuildQuestion", true), displayName);
            AddButton<PopupAttackCancelNewBuilding>();
            AddButton<PopupAttackConfirmNewBuilding>();
        }

        //перемещение
        public void AddMoveButtons()
        {
            nameLbl.text = string.Format(Localization.Get("MoveQuestion", true), Localization.Localize(SectorUIManager.GetActiveSectorObject().GetName()));
            // Only cancel is offered while a building is being moved.
            AddButton<PopupButtonBuildingMoveCancel>();
        }

        //лаборатория
        public void AddAlchemist()
        {
            AddButton<PopupButtonBuildingMove>();
        }

        //казармы
        public void AddBarracks()
        {
            AddButton<PopupButtonBuildingMove>();
        }

        public void AddArmory()
        {
        }

        //защита
        public void AddChangeWeapon()
        {
            AddButton<PopupChangeWeapon>();
        }

        public void AddTrainButton()
        {
            AddButton<PopupButtonTrain>();
        }

        public void AddOpenDeckSetting()
        {
        }

        public void AddClanButtons()
        {
            AddButton<PopupButtonClan>();
            AddButton<PopupButtonTroopsRequest>();
        }

        /// <summary>
        /// Restarts the fade from fully transparent over 0.5 s and stops any earlier reveal, then
        /// activates the container. The buttons stay inactive until the coroutine places them.
        /// </summary>
        void ShowButtons()
        {
            GetComponent<UIWidget>().alpha = 0f;
            tweenAlpha.tweenFactor = 0f;
            tweenAlpha.duration = 0.5f;
            tweenAlpha.enabled = true;
            StopAllCoroutines();

            btnContainer.SetActive(true);
            StartCoroutine(SetBtnsPositionCoroutine());
        }

        /// <summary>
        /// Sorts the queued buttons by ascending GetPriority and activates them one at a time, 200
        /// units below the container, in a row centred on x = 0. An empty queue places nothing.
        /// </summary>
        IEnumerator SetBtnsPositionCoroutine()
        {
            int count = currentButtons.Count;

            List<PopupButtonBase> list = new List<PopupButtonBase>();
            for (int i = 0; i < count; i++)
            {
                list.Add(buttonsGameObjects[currentButtons[i]]);
            }

            list.Sort((x, y) => x.GetPriority().CompareTo(y.GetPriority()));

            // Odd count: slots run from -(count-1)/2 to +(count-1)/2 spacings. For example, 3
            // buttons land at x = -122, 0 and 122, each followed by a 0.05 s wait, while a single
            // button appears at 0 with no wait.
            if (count % 2 == 1)
            {
                var temp = count - 1;
                for (int i = -temp / 2, j = 0; i <= temp / 2; i++, j++)
                {
                    var go = list[j].gameObject;
                    go.transform.localPosition = new Vector3(i * (btnWidth + deltaWidth), -200, 0);
                    go.SetActive(true);
                    if (temp != 0)
                        yield return new WaitForSeconds(BaseWaitForSeconds / ((count + 1) / 2f));
                }
            }
            else
            {
                // Even count: i skips 0, so the two centre buttons sit half a spacing either side.
                // For example, 4 buttons land at x = -183, -61, 61 and 183 (±1.5 and ±0.5 times
                // 122). j advances only for placed buttons, and each is followed by a 0.05 s wait.
                for (int i = -count / 2, j = 0; i <= count / 2; i++)
                {
                    if (i == 0) continue;
                    GameObject go = list[j].gameObject;
                    go.transform.localPosition = new Vector3(Mathf.Sign(i) * (0.5f + (Mathf.Abs(i) - 1)) * (btnWidth + deltaWidth), -200, 0);
                    go.SetActive(true);
                    j++;
                    yield return new WaitForSeconds(BaseWaitForSeconds / (count / 2f));
                }
            }
        }
    }
}
