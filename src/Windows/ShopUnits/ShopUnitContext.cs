/*
 * Data-binding context for one unit tile in the shop. It exposes lock state, price, resource icon,
 * icon, required level, level and availability as EZData-backed properties. There is no
 * constructor, so Window, Data and the bindable values must be assigned by the creator. Clicking
 * the unit adds it to the window's queue when it is available and unlocked, and shows a red
 * message when it is locked. The info click opens the unit's info and disposes of the window.
 */
using EZData;

namespace src.Windows.ShopUnits
{
    public class ShopUnitContext : Context
    {
        /// <summary>
        /// The click handlers both dereference Window and Data, so both must be set before the tile
        /// is clicked.
        /// </summary>
        public ShopUnitWindowContext Window { get; set; }
        public global::ru.albevex.orbix.external.models.UnitData Data { get; set; }

        /// <summary>
        /// The property object is readonly and created once per context, so subscriptions to
        /// IsLockedProperty stay attached.
        /// </summary>
        private readonly EZData.Property<bool> privateIsLockedProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsLockedProperty
        {
            get {
                return this.privateIsLockedProperty;
            }
        }
        /// <summary>
        /// IsLocked is one of the two values the click handler reads, and it decides between adding
        /// the unit and showing the lock message.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return IsLockedProperty.GetValue();
            }
            set
            {
                IsLockedProperty.SetValue(value);
            }
        }
                
        private readonly EZData.Property<int> privatePriceProperty = new EZData.Property<int>();
        public EZData.Property<int> PriceProperty
        {
            get {
                return this.privatePriceProperty;
            }
        }
        /// <summary>
        /// Price, ResourceIcon, Icon, RequiredLevel and Level are not read by this class's methods;
        /// the click handlers use only IsAvailable and IsLocked.
        /// </summary>
        public int Price
        {
            get
            {
                return PriceProperty.GetValue();
            }
            set
            {
                PriceProperty.SetValue(value);
            }
        }
                
        private readonly EZData.Property<string> privateResourceIconProperty = new EZData.Property<string>();
        public EZData.Property<string> ResourceIconProperty
        {
            get {
                return this.privateResourceIconProperty;
            }
        }
        public string ResourceIcon
        {
            get
            {
                return ResourceIconProperty.GetValue();
            }
            set
            {
                ResourceIconProperty.SetValue(value);
            }
        }
                
        private readonly EZData.Property<string> privateIconProperty = new EZData.Property<string>();
        public EZData.Property<string> IconProperty
        {
            get {
                return this.privateIconProperty;
            }
        }
        public string Icon
        {
            get
            {
                return IconProperty.GetValue();
            }
            set
            {
                IconProperty.SetValue(value);
            }
        }
                
        private readonly EZData.Property<int> privateRequiredLevelProperty = new EZData.Property<int>();
        public EZData.Property<int> RequiredLevelProperty
        {
            get {
                return this.privateRequiredLevelProperty;
            }
        }
        public int RequiredLevel
        {
            get
            {
                return RequiredLevelProperty.GetValue();
            }
            set
            {
                RequiredLevelProperty.SetValue(value);
            }
        }
                
        private readonly EZData.Property<int> privateLevelProperty = new EZData.Property<int>();
        public EZData.Property<int> LevelProperty
        {
            get {
                return this.privateLevelProperty;
            }
        }
        public int Level
        {
            get
            {
                return LevelProperty.GetValue();
            }
            set
            {
                LevelProperty.SetValue(value);
            }
        }
                
        private readonly EZData.Property<bool> privateIsAvailableProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsAvailableProperty
        {
            get {
                return this.privateIsAvailableProperty;
            }
        }
        public bool IsAvailable
        {
            get
            {
                return IsAvailableProperty.GetValue();
            }
            set
            {
                IsAvailableProperty.SetValue(value);
            }
        }
        /// <summary>
        /// The controller is fetched from the singleton on every access.
        /// </summary>
        protected MainMenuController mmController
        {
            get { return MainMenuController.Instance; }
        }
        
        /// <summary>
        /// Outcomes: available and unlocked adds the unit and plays the tap sound. Locked shows the
        /// red message whatever the availability is. Unavailable and unlocked does nothing. The
        /// first branch requires !IsLocked, so at most one branch runs.
        /// </summary>
        public void ClickOnUnit()
        {
            if (IsAvailable && !IsLocked)
            {
                // The unit is queued through the window, before the tap sound plays.
                Window.AddUnit(Data);
                mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
            }
            
            if (IsLocked)
            {

                // The localized text is used as a format string with Data.BarracksLevel as its
                // {0}. A barracks level of 3 is inserted as "3".
                mmController.ShowMessageRed(string.Format(Localization.Get("LockUnitBarrackLevel"), Data.BarracksLevel));

            }
        }
        public void ClickOnInfo()
        {
            mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
            // The info view is requested first, and the window is disposed afterwards.
            Window.OpenUnitInfo(Data);
            Window.Dispose();
        }

    }
}
