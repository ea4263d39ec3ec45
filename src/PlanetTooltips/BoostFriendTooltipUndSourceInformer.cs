/*
 * Shows a boost tooltip over an underground source on a friend's planet, labelled with the
 * source's remaining time. Clicking it spends one help-friend energy. Initialize numbers each
 * instance from a shared counter, keeps the hint item, and reads the time left from a
 * PlanetUndergroundSource on this object or an ancestor. OnClick checks energy, destroys the
 * informer attached to the parent object, and sends a HelpFriend request with no response
 * callback. Unlike the sector and island boost tooltips, it records the boost and decrements
 * energy right away, without waiting for the server.
 */
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.managers;

using UnityEngine;

namespace src.PlanetTooltips
{
    public class BoostFriendTooltipUndSourceInformer : ClickableTootlipInformer
    {
        public UILabel timeLbl;

        [IoC.Inject]
        public IProfiles Profiles { protected get; set; }
        
        [IoC.Inject]
        public IHintsController HintsController { protected get; set; }
        
        [IoC.Inject]
        public IConnection MainConnection { protected get; set; }

        [IoC.Inject]
        public IEnemyProfileManager EnemyProfileManager { protected get; set; }

        private BoostFriendTooltipUndergroundSource item;
        public Transform parant;

        /// <summary>
        /// The counter is static and shared by every instance; it only grows as instances
        /// initialize.
        /// </summary>
        private static int staticId;
        private int Id;

        public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, global::ru.albevex.orbix.world.managers.ICooldownManager cooldownManager)
        {
            // The counter is incremented before it is copied, so the first Initialize gives Id 1,
            // the next gives 2, and so on; reinitializing the same instance gives it a new number.
            staticId++;
            Id = staticId;
            item = baseBuildingHintItem as BoostFriendTooltipUndergroundSource;
            // GetComponentInParent searches this object first and then its ancestors. The label
            // below requires such a component to be found.
            PlanetUndergroundSource source = transform.GetComponentInParent<PlanetUndergroundSource>();

			// A "+" goes in front of the remaining time of the source, as formatted by the helper.
			this.timeLbl.text = "+" + AlbevexHelper.GetTime(source.GetTimeLeft(), true);
        }

        public override void OnClick()
        {
            MainMenuController.Instance.HidePopUpInfo();
            VisitPlanet visitPlanet = (VisitPlanet) this.Profiles.CurrentPlanet;

            // Below 1 energy, only a red message is shown, and neither the informer nor the
            // counters change.
            if ( visitPlanet.CountHelpFriendEnergy < 1 )
            {
                MainMenuController.Instance.ShowMessageRed("NotEnoughEnergy");
                return;
            }
            // The informer is looked up through this object's parent, not through a building on a
            // sector.
            this.HintsController.DestroyInformer(transform.parent.gameObject);
            this.MainConnection.SendMessage(new generated.com.albevex.orbix.messages.client.HelpFriend
                                                {
                                                    friendProfileId = this.Profiles.CurrentProfile.ProfileId,
                                                    helpStructure = new HelpStructure()
                                                                        {
                                                                            layer = this.item.Layer,
                                                                            operation = this.item.Operation,
                                                                            sectorId = this.item.SectorIndex
                                                                        }
                                                });
            // The boost is recorded and energy decremented immediately after sending, regardless
            // of how the server responds.
            this.EnemyProfileManager.UseFriendHelp(new FriendBoostItem()
                {
                    layer = this.item.Layer,
                    operation = (FriendBoostTypeEnum) this.item.Operation,
                    sectorId = this.item.SectorIndex
                });
            visitPlanet.CountHelpFriendEnergy--;
        }
    }
}
