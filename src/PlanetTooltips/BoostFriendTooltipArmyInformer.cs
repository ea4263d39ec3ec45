/*
 * Shows a "finish now" boost tooltip over a building on a friend's planet. Clicking it spends one
 * unit of help-friend energy by sending a HelpFriend request to the server. Initialize keeps the
 * hint item and sets the label. OnClick hides the popup, finds the target building from the item's
 * layer and index, checks energy, removes this informer from the building, and sends the request.
 * The response callback records the help through the enemy profile manager and lowers the energy
 * count only when the server reports the help as applied with status 0. Otherwise it shows a block
 * message or logs the errors.
 */
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace src.PlanetTooltips
{
    public class BoostFriendTooltipArmyInformer : ClickableTootlipInformer
    {

        [IoC.Inject]
        public IProfiles Profiles { protected get; set; }

        [IoC.Inject]
        public IHintsController HintsController { protected get; set; }

        [IoC.Inject]
        public IConnection MainConnection { protected get; set; }

        [IoC.Inject]
        public IEnemyProfileManager EnemyProfileManager { protected get; set; }

        public UILabel timeLbl;
        private BoostFriendTooltipArmy item;
        public Transform parant;

        public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, global::ru.albevex.orbix.world.managers.ICooldownManager cooldownManager)
        {   
            // The item is kept for OnClick, which reads its Layer, Operation and SectorIndex both
            // for the request and for the local record.
            item = baseBuildingHintItem as BoostFriendTooltipArmy;
            this.timeLbl.text = Localization.Get("FinishNowButtonName");
        }

        public override void OnClick()
        {
            MainMenuController.Instance.HidePopUpInfo();
            // The explicit cast requires the current planet to be a VisitPlanet; any other planet
            // type throws InvalidCastException here.
            VisitPlanet visitPlanet = (VisitPlanet) this.Profiles.CurrentPlanet;
            PlanetSector planetSector = null;
            // Layer 0 looks the index up among sectors, and any other layer looks it up among
            // islands; the same index goes into the request below.
            if ( this.item.Layer == 0 )
            {
                planetSector = visitPlanet.GetSectorById(this.item.SectorIndex);
            }
            else
            {
                planetSector = visitPlanet.GetIslandById(this.item.SectorIndex);
            }
            global::ru.albevex.orbix.world.model.buildings.IBuilding building = planetSector.GetBuilding();

            // The energy check comes after the building lookup. With less than 1 energy only a red
            // message appears: the informer stays and nothing is sent.
            if ( visitPlanet.CountHelpFriendEnergy < 1 )
            {
                MainMenuController.Instance.ShowMessageRed("NotEnoughEnergy");
                return;
            }

            // The informer is destroyed before the request goes out, so the tooltip disappears
            // whatever the server answers.
            this.HintsController.DestroyInformer(building.GetGameObject());
            MainConnection.SendMessage(new generated.com.albevex.orbix.messages.client.HelpFriend()
                {
                    friendProfileId = this.Profiles.CurrentProfile.ProfileId,
                    helpStructure = new HelpStructure()
                        {
                            layer = this.item.Layer,
                            operation = this.item.Operation,
                            sectorId = this.item.SectorIndex
                        }
                }, cmd =>
                    {
                        // A response of any other type fails the cast, and the callback then does
                        // nothing.
                        var res = cmd as HelpFriendResponse;

                        if (res != null)
                        {
                            // A response with helpWasApplied false shows the block message and is
                            // never checked for status.
                            if (!res.helpWasApplied)
                            {
                                MainMenuController.Instance.ShowMessageRed(Localization.Get("BoostBlock"));
                            }
                            else if (res.status == 0)
                            {
                                // Local state changes only after the server confirms, so a
                                // rejected or failed request leaves the energy count unchanged.
                                this.EnemyProfileManager.UseFriendHelp(new FriendBoostItem()
                                                                           {
                                                                               layer = this.item.Layer,
                                                                               operation =
                                                                                   (FriendBoostTypeEnum) this.item.Operation,
                                                                               sectorId =
                                                                                   this.item.SectorIndex
                                                                           });
                                visitPlanet.CountHelpFriendEnergy--;
                            }
                            else
                            {
                                // A response with helpWasApplied true but a nonzero status only
                                // logs the server's errors; neither the help record nor energy
                                // changes.
                                Debug.LogWarning(res.errors);
                            }
                        }
                    });
        }
    }
}
