/*
 * Popup button that collects stored output from the selected production building and dims itself
 * when nothing can be collected. While enabled, it subscribes to resource changes and re-checks
 * its alpha on each change. The button fades to half opacity whenever the stored amount is below
 * one unit.
 */
using IoC;
using UnityEngine;
using ru.albevex.orbix.world.managers;
using src.Interfaces;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;

namespace src.PopupSrc
{
    public class PopupButtonCollect : PopupButtonBase
    {
        public UISprite bg;
        public UISprite icon;
        public UILabel nameLbl;

        [Inject]
        public ISectorUIManager SectorUiManager { private get; set; }

        [Inject]
        public global::ru.albevex.orbix.world.managers.IUserProfileManager UserProfileManager { private get; set; }

        void Awake()
        {
            // Injection happens in Awake, which Unity runs before the first OnEnable, so the
            // subscription there finds the injected manager.
            MonoInjection.Inject(this);
        }

        void OnEnable()
        {
            if (UserProfileManager != null)
            {
                UserProfileManager.OnResourceVariation += OnCollectorStorageVariation;
                CheckAlpha();
            }
        }

        void OnDisable()
        {
            if (UserProfileManager != null && UserProfileManager.OnResourceVariation != null)
                UserProfileManager.OnResourceVariation -= OnCollectorStorageVariation;
        }

        void OnCollectorStorageVariation(global::ru.albevex.orbix.world.common.ResourceType resType, int count)
        {
            CheckAlpha();
        }

        private void CheckAlpha()
        {
            // The cast assumes the selected sector holds a ProductionBuilding.
            var building = (ProductionBuilding)SectorUiManager.GetSelectedSector().GetBuilding();
            SetAlphaStoredAmount(building.GetStoredAmount());
        }

        void SetAlphaStoredAmount(float storedAmount)
        {
            // The threshold is one unit: a stored amount of 0.7 gives alpha 0.5, and 1.0 gives
            // full opacity.
            SetAlpha(storedAmount < 1 ? 0.5f : 1.0f);
        }

        void SetAlpha(float alpha)
        {
            bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, alpha);
            icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, alpha);
            nameLbl.color = new Color(nameLbl.color.r, nameLbl.color.g, nameLbl.color.b, alpha);
        }

        /// <summary>
        /// The sprite name is built from the resource type through IconKeyMap.
        /// </summary>
        public void SetResourceType(ResourceType resourceType)
        {
            icon.spriteName = IconKeyMap.Format("Icon_Single_{0}", resourceType);
            icon.MakePixelPerfect();
        }

        protected override void Click()
        {
            var building = (ProductionBuilding)SectorUiManager.GetSelectedSector().GetBuilding();
            // This uses the same one-unit threshold as the alpha check. After collecting, the
            // button is dimmed at once rather than waiting for a resource event.
            if (building.GetStoredAmount() >= 1f)
            {
                building.Collect();
                SetAlpha(0.5f);
            }

        }

        public override int GetPriority()
        {
            return 4;
        }

    }
}
