/*
 * Data-binding context for one entry in the unit training queue. The constructor stores the window
 * context and unit data, and it seeds Count and Icon. Each bindable value is a readonly EZData
 * property paired with a plain property that reads and writes through it. Writes therefore reach
 * anything subscribed to that property. The remove button asks the window to drop the unit, but
 * only while removal is still allowed.
 */
using EZData;

namespace src.Windows.ShopUnits
{
    public class QueueUnitContext : Context
    {
        /// <summary>
        /// Icon is taken from data once, here. Replacing Data later through its setter does not
        /// change Icon.
        /// </summary>
        public QueueUnitContext(global::ru.albevex.orbix.external.models.UnitData data, int count, ShopUnitWindowContext window)
        {
            this.Window = window;
            this.Data = data;
            this.Count = count;
            this.Icon = data.Icon;
        }

        /// <summary>
        /// Window and Data are plain auto-properties. Unlike the EZData-backed values below,
        /// changing them raises no change notification.
        /// </summary>
        public ShopUnitWindowContext Window { get; set; }
        public global::ru.albevex.orbix.external.models.UnitData Data { get; set; }

        
        /// <summary>
        /// The property object is created once per context and never replaced, so subscriptions to
        /// CountProperty stay attached for the context's lifetime.
        /// </summary>
        private readonly EZData.Property<int> _privateCountProperty = new EZData.Property<int>();
        public EZData.Property<int> CountProperty
        {
            get {
                return this._privateCountProperty;
            }
        }
        /// <summary>
        /// The setter goes through SetValue, so assigning Count is observable through
        /// CountProperty.
        /// </summary>
        public int Count
        {
            get
            {
                return CountProperty.GetValue();
            }
            set
            {
                CountProperty.SetValue(value);
            }
        }
                
        private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();
        public EZData.Property<string> IconProperty
        {
            get {
                return this._privateIconProperty;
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
                
        private readonly EZData.Property<bool> _privateIsStoppedProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsStoppedProperty
        {
            get {
                return this._privateIsStoppedProperty;
            }
        }
        public bool IsStopped
        {
            get
            {
                return IsStoppedProperty.GetValue();
            }
            set
            {
                IsStoppedProperty.SetValue(value);
            }
        }
        
        private readonly EZData.Property<int> _privateRequiredTimeProperty = new EZData.Property<int>();
        public EZData.Property<int> RequiredTimeProperty
        {
            get {
                return this._privateRequiredTimeProperty;
            }
        }
        /// <summary>
        /// RequiredTime is compared with the window's current unit time when deciding whether
        /// removal is allowed.
        /// </summary>
        public int RequiredTime
        {
            get
            {
                return RequiredTimeProperty.GetValue();
            }
            set
            {
                RequiredTimeProperty.SetValue(value);
            }
        }        
        
        private readonly EZData.Property<int> _privateCurrentTimeProperty = new EZData.Property<int>();
        public EZData.Property<int> CurrentTimeProperty
        {
            get {
                return this._privateCurrentTimeProperty;
            }
        }
        public int CurrentTime
        {
            get
            {
                return CurrentTimeProperty.GetValue();
            }
            set
            {
                CurrentTimeProperty.SetValue(value);
            }
        }
        
        private readonly EZData.Property<bool> _privateIsVisibleProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsVisibleProperty
        {
            get {
                return this._privateIsVisibleProperty;
            }
        }
        public bool IsVisible
        {
            get
            {
                return IsVisibleProperty.GetValue();
            }
            set
            {
                IsVisibleProperty.SetValue(value);
            }
        }
        /// <summary>
        /// The controller is fetched from the singleton on every access rather than cached.
        /// </summary>
        protected MainMenuController mmController
        {
            get { return MainMenuController.Instance; }
        }

        public void OnRemoveBtnClick()
        {
            // The time comes from the window's current unit, while RequiredTime belongs to this
            // entry.
            int currTime = Window.GetCurrentUnitTime();
            // Removal is allowed when more than one troop is training, or when the current time is
            // more than 3 below RequiredTime. For example, with RequiredTime 20 and one troop, 16
            // allows removal but 17 does not. A refused removal does nothing at all, not even play
            // a sound.
            if (Window.TrainingTroopsCount > 1 || currTime < RequiredTime - 3)
            {
                // The Denial sound plays only on the removal path.
                mmController.SoundManager.PlayOnce(SoundTrigger.Denial);
                Window.RemoveUnit(Data);
            }
        }

    }
}
