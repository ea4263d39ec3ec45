/*
 * Base for selectable sector objects: holds the injected effect, factory, UI and sound services,
 * an availability flag and the selection state, and attaches a SectorAppearanceManager once.
 * TrySetSelected routes a tap: an available object plays its sound, stores the state, tells the
 * sector UI manager and switches the highlight, while an unavailable one plays the locked sound
 * and effect and returns false. Subclasses give the select sound, layer type and sector.
 */
using IoC;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.effects.NonBaseFX;
using ru.albevex.orbix.world.common;
using src.Interfaces;

namespace ru.albevex.orbix.world.model.sectors
{
    public abstract class SelectedObj : CustomMonoBehaviour , ISelectedObj
    {
        #region [IoC.Inject]

        [Inject]
        public IEffectFactory EffectFactory
        {
            protected get;
            set;
        }

        [Inject]
        public IMonoBehaviourFactory MonoBehaviourFactory
        {
            protected get;
            set;
        }

        [Inject]
        public ISectorUIManager SectorUIManager
        {
            protected get;
            set;
        }

        [Inject]
        public ISoundManager SoundManager
        {
            protected get;
            set;
        }
        #endregion [IoC.Inject]

        private SectorAppearanceManager appearance;
        protected bool isAvailable;
        public bool IsSelected { get; private set; }
        public bool IsLifted { get; set; }

        ~SelectedObj()
        {
        }

        protected virtual void Start()
        {
            // Appearance comes before injection because CreateAppearance injects on its own when
            // the factory is still missing.
            CreateAppearance();
            this.Inject();
        }

        abstract protected void SelectSound();

        protected void CreateAppearance()
        {
            // Adds the appearance component at most once per object.
            if (appearance == null)
            {
                if (MonoBehaviourFactory == null)
                {
                    this.Inject();
                }
                appearance =
                    MonoBehaviourFactory.Build(() => this.gameObject.AddComponent<SectorAppearanceManager>());
            }
        }

        public virtual bool GetAvailability()
        {
            return isAvailable;
        }

        public void SetAvailable(bool withAnim)
        {
            // The unlock effect plays only when requested and the object was locked before.
            if ((withAnim) && !GetAvailability())
            {
                this.EffectFactory.CreateEffect<UnlockedSectorEffect>(gameObject).Play();
            }
            
            // No member here sets availability back to false.
            isAvailable = true;
        }

        public virtual bool TrySetSelected(bool isSelected)
        {
            if (GetAvailability())
            {
                // Sound plays only when selecting, not when deselecting.
                if (isSelected)
                {
                    SelectSound();
                }
                IsSelected = isSelected;
                // Deselecting clears the UI manager's selection by passing null.
                SectorUIManager.SetSelectedSector(isSelected ? this : null);
                appearance.Select(isSelected);
                return true;
            }
            else
            {
                this.SoundManager.PlayOnce(SoundTrigger.Sector_Locked, true);
                appearance.ShowLockedSectorEffect();
                return false;
            }
        }

        public virtual IPlanetSector GetPlanetSector()
        {
            return null;
        }

        public virtual SectorLayerType GetSectorLayerType()
        {
            return SectorLayerType.None;
        }

        public virtual bool IsDragging()
        {
            return false;
        }

        public void OnDestroy()
        {
        }

        public void ShowLockIcon()
        {
            appearance.ShowLockedSectorEffect();
        }
    }
}
