/*
 * Holds the bindable data for one item of a scroll table: an icon, a small icon, a background
 * icon, building and unit labels, a rarity number and two flags. Each value is stored in its own
 * EZData Property, and a plain C# property wraps it. The view binds to the Property objects, and
 * game code reads and writes through the wrappers.
 */
using EZData;

namespace Assets.GUI.src.ndata
{
    public class ScrollTableItemContext :Context
    {
        /// <summary>
        /// Every backing Property is readonly, so each XxxProperty getter returns the same object
        /// for the lifetime of the item. Replacing one of these objects would leave anything that
        /// took the earlier one holding an instance that is no longer written to.
        /// </summary>
        private readonly Property<string> _privateIconProperty = new Property<string>();
        private readonly Property<string> _privateLabelBuildingProperty = new Property<string>();
        private readonly Property<bool> _privateIs32BitProperty = new Property<bool>();
        private readonly Property<string> _privateLabelUnitProperty = new Property<string>();
        /// <summary>
        /// Kept as an int rather than a flag, so it can carry more than two rarity levels.
        /// </summary>
        private readonly Property<int> _privateRareCardProperty = new Property<int>();

        private readonly Property<bool> _privateIsWeaponProperty = new Property<bool>();
        private readonly Property<string> _privateIconSmallProperty = new Property<string>();
        private readonly Property<string> _privateIconBgProperty = new Property<string>();

        public ScrollTableItemContext()
        {
        }

        /// <summary>
        /// Exposes the Property object itself, for binding. Callers that only need the value should
        /// use Icon.
        /// </summary>
        public Property<string> IconProperty
        {
            get { return this._privateIconProperty; }
        }

        /// <summary>
        /// Reads and writes go through GetValue and SetValue on the shared Property, so a value set
        /// here is the same one a binding on IconProperty sees. Every wrapper below follows this
        /// same pattern.
        /// </summary>
        public string Icon
        {
            get { return this.IconProperty.GetValue(); }
            set { this.IconProperty.SetValue(value); }
        }

        public Property<string> LabelBuildingProperty
        {
            get { return this._privateLabelBuildingProperty; }
        }

        public string LabelBuilding
        {
            get { return this.LabelBuildingProperty.GetValue(); }
            set { this.LabelBuildingProperty.SetValue(value); }
        }

        public Property<bool> Is32BitProperty
        {
            get { return this._privateIs32BitProperty; }
        }

        public bool Is32Bit
        {
            get { return this.Is32BitProperty.GetValue(); }
            set { this.Is32BitProperty.SetValue(value); }
        }

        public Property<string> LabelUnitProperty
        {
            get { return this._privateLabelUnitProperty; }
        }

        public string LabelUnit
        {
            get { return this.LabelUnitProperty.GetValue(); }
            set { this.LabelUnitProperty.SetValue(value); }
        }

        public Property<int> RareCardProperty
        {
            get { return this._privateRareCardProperty; }
        }

        /// <summary>
        /// Starts at the int default of 0 until a value is set.
        /// </summary>
        public int RareCard
        {
            get { return this.RareCardProperty.GetValue(); }
            set { this.RareCardProperty.SetValue(value); }
        }

        public Property<bool> IsWeaponProperty
        {
            get { return this._privateIsWeaponProperty; }
        }

        public bool IsWeapon
        {
            get { return this.IsWeaponProperty.GetValue(); }
            set { this.IsWeaponProperty.SetValue(value); }
        }

        public Property<string> IconSmallProperty
        {
            get { return this._privateIconSmallProperty; }
        }

        public string IconSmall
        {
            get { return this.IconSmallProperty.GetValue(); }
            set { this.IconSmallProperty.SetValue(value); }
        }

        public Property<string> IconBgProperty
        {
            get { return this._privateIconBgProperty; }
        }

        public string IconBg
        {
            get { return this.IconBgProperty.GetValue(); }
            set { this.IconBgProperty.SetValue(value); }
        }
    }
}
