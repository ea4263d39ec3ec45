/*
 * Holds the bindable state of a generic dialog window: title and description text, a resource list
 * plus a single resource icon and count, a cost display, button labels and visibility flags, and
 * the camera and panel depths. Every value lives in an EZData Property field. Each field is
 * exposed twice: as the Property itself for binding, and as a plain typed accessor that reads and
 * writes through it. Callers fill in the values and assign the three click callbacks. The click
 * methods are the only members that read those callbacks back.
 */
using System;
using Assets.Common.Extensions;
using EZData;
using UnityEngine;

namespace Assets.GUI.src.ndata
{
    /// <summary>
    /// Nothing here derives one value from another. Each flag and text is set on its own by whoever
    /// opens the dialog, so keeping them consistent is up to that caller.
    /// </summary>
    public class DialogWindowContext : Context
    {
        /// <summary>
        /// The getter is private, so outside code can assign this callback but never read it.
        /// OnSingleButtonClick is what invokes it.
        /// </summary>
        public Action OnSingleButtonAction { private get; set; }

        /// <summary>
        /// With a private getter, outside code can only assign with =, which replaces any earlier
        /// handler. A += from outside does not compile because it needs the getter.
        /// </summary>
        public Action OnConfirmButtonAction { private get; set; }

        /// <summary>
        /// Read only by OnCancelButtonClick, under the same assign-only rule as the two callbacks
        /// above.
        /// </summary>
        public Action OnCancelButtonAction { private get; set; }

        #region Privates

        /// <summary>
        /// The fields are readonly, so each Property object is created once with the context and
        /// stays the same instance for its lifetime. Anything bound to it keeps working when its
        /// value changes.
        /// </summary>
        readonly Property<string> _privateTitleProperty = new Property<string>();
        readonly Property<string> _privateDescriptionProperty = new Property<string>();
        /// <summary>
        /// HasResources and IsSingleResource below are separate flags. They are not updated when
        /// items are added to or removed from this collection.
        /// </summary>
        readonly Collection<PriceContext> _privateResources = new Collection<PriceContext>(false);
        readonly Property<string> _privateResourceIconProperty = new Property<string>();
        readonly Property<int> _privateResourceCountProperty = new Property<int>();
        readonly Property<string> _privateCostIconProperty = new Property<string>();
        readonly Property<int> _privateCostValueProperty = new Property<int>();
        readonly Property<string> _privateCostTextProperty = new Property<string>();
        /// <summary>
        /// The full UnityEngine.Color name is used here, while CostColor below uses the plain Color
        /// from the using directive. The two must name the same type for CostColorProperty to
        /// return this field.
        /// </summary>
        readonly Property<UnityEngine.Color> _privateCostColorProperty = new Property<UnityEngine.Color>();
        readonly Property<string> _privateSingleButtonTextProperty = new Property<string>();
        readonly Property<bool> _privateIsSingleButtonProperty = new Property<bool>();
        readonly Property<bool> _privateHasResourceProperty = new Property<bool>();
        readonly Property<bool> _privateHasResourcesProperty = new Property<bool>();
        readonly Property<bool> _privateIsSingleResourceProperty = new Property<bool>();
        readonly Property<bool> _privateIsCostOnButtonProperty = new Property<bool>();
        readonly Property<string> _privateConfirmButtonTextProperty = new Property<string>();
        readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
        readonly Property<bool> _privateHideButtonsProperty = new Property<bool>();
        readonly Property<int> _privateCameraDepthProperty = new Property<int>();
        readonly Property<int> _privatePanelDepthProperty = new Property<int>();
        readonly Property<bool> _privateShowCloseButtonProperty = new Property<bool>();
        readonly Property<bool> _privateShowBackDialogBtnProperty = new Property<bool>();
        readonly Property<bool> _privateShowBtnContinueForFreeProperty = new Property<bool>();

        #endregion

        /// <summary>
        /// Returns the Property object itself so a view can bind to it. The Title accessor below is
        /// the typed shortcut to its value.
        /// </summary>
        public Property<string> TitleProperty
        {
            get { return _privateTitleProperty; }
        }

        /// <summary>
        /// Reading returns whatever was last set, or the Property's default if nothing was set, so
        /// display code should allow for that default.
        /// </summary>
        public String Title
        {
            get { return TitleProperty.GetValue(); }
            set { TitleProperty.SetValue(value); }
        }

        public Property<string> DescriptionProperty
        {
            get { return _privateDescriptionProperty; }
        }

        public String Description
        {
            get { return DescriptionProperty.GetValue(); }
            set { DescriptionProperty.SetValue(value); }
        }

        /// <summary>
        /// Only the collection is exposed, with no setter, so callers change its contents in place
        /// rather than replacing it.
        /// </summary>
        public Collection<PriceContext> Resources
        {
            get { return _privateResources; }
        }

        public Property<string> ResourceIconProperty
        {
            get { return _privateResourceIconProperty; }
        }

        public String ResourceIcon
        {
            get { return ResourceIconProperty.GetValue(); }
            set { ResourceIconProperty.SetValue(value); }
        }

        public Property<int> ResourceCountProperty
        {
            get { return _privateResourceCountProperty; }
        }

        /// <summary>
        /// ResourceIcon and ResourceCount describe a one-resource display that is kept apart from
        /// the Resources list.
        /// </summary>
        public Int32 ResourceCount
        {
            get { return ResourceCountProperty.GetValue(); }
            set { ResourceCountProperty.SetValue(value); }
        }

        public Property<string> CostIconProperty
        {
            get { return _privateCostIconProperty; }
        }

        public String CostIcon
        {
            get { return CostIconProperty.GetValue(); }
            set { CostIconProperty.SetValue(value); }
        }

        public Property<int> CostValueProperty
        {
            get { return _privateCostValueProperty; }
        }

        /// <summary>
        /// CostValue is an int and CostText a separate string. Neither is formatted from the other
        /// here, so a caller that wants both shown must set both.
        /// </summary>
        public Int32 CostValue
        {
            get { return CostValueProperty.GetValue(); }
            set { CostValueProperty.SetValue(value); }
        }

        public Property<string> CostTextProperty
        {
            get { return _privateCostTextProperty; }
        }

        public String CostText
        {
            get { return CostTextProperty.GetValue(); }
            set { CostTextProperty.SetValue(value); }
        }

        public Property<Color> CostColorProperty
        {
            get { return _privateCostColorProperty; }
        }

        public Color CostColor
        {
            get { return CostColorProperty.GetValue(); }
            set { CostColorProperty.SetValue(value); }
        }

        public Property<string> SingleButtonTextProperty
        {
            get { return _privateSingleButtonTextProperty; }
        }

        public String SingleButtonText
        {
            get { return SingleButtonTextProperty.GetValue(); }
            set { SingleButtonTextProperty.SetValue(value); }
        }

        public Property<bool> IsSingleButtonProperty
        {
            get { return _privateIsSingleButtonProperty; }
        }

        /// <summary>
        /// IsSingleButton, HideButtons, ShowCloseButton, ShowBackDialogBtn and
        /// ShowBtnContinueForFree are independent booleans. None is cleared when another is set.
        /// </summary>
        public Boolean IsSingleButton
        {
            get { return IsSingleButtonProperty.GetValue(); }
            set { IsSingleButtonProperty.SetValue(value); }
        }

        public Property<bool> HasResourceProperty
        {
            get { return _privateHasResourceProperty; }
        }

        public Boolean HasResource
        {
            get { return HasResourceProperty.GetValue(); }
            set { HasResourceProperty.SetValue(value); }
        }

        public Property<bool> HasResourcesProperty
        {
            get { return _privateHasResourcesProperty; }
        }

        public Boolean HasResources
        {
            get { return HasResourcesProperty.GetValue(); }
            set { HasResourcesProperty.SetValue(value); }
        }

        public Property<bool> IsSingleResourceProperty
        {
            get { return _privateIsSingleResourceProperty; }
        }

        public Boolean IsSingleResource
        {
            get { return IsSingleResourceProperty.GetValue(); }
            set { IsSingleResourceProperty.SetValue(value); }
        }

        public Property<bool> IsCostOnButtonProperty
        {
            get { return _privateIsCostOnButtonProperty; }
        }

        /// <summary>
        /// This is only a flag. The cost values it refers to are stored in the Cost properties
        /// above.
        /// </summary>
        public Boolean IsCostOnButton
        {
            get { return IsCostOnButtonProperty.GetValue(); }
            set { IsCostOnButtonProperty.SetValue(value); }
        }

        public Property<string> ConfirmButtonTextProperty
        {
            get { return _privateConfirmButtonTextProperty; }
        }

        public String ConfirmButtonText
        {
            get { return ConfirmButtonTextProperty.GetValue(); }
            set { ConfirmButtonTextProperty.SetValue(value); }
        }

        public Property<string> CancelButtonTextProperty
        {
            get { return _privateCancelButtonTextProperty; }
        }

        public String CancelButtonText
        {
            get { return CancelButtonTextProperty.GetValue(); }
            set { CancelButtonTextProperty.SetValue(value); }
        }

        public Property<bool> HideButtonsProperty
        {
            get { return _privateHideButtonsProperty; }
        }

        public Boolean HideButtons
        {
            get { return HideButtonsProperty.GetValue(); }
            set { HideButtonsProperty.SetValue(value); }
        }

        public Property<int> CameraDepthProperty
        {
            get { return _privateCameraDepthProperty; }
        }

        /// <summary>
        /// CameraDepth and PanelDepth are plain integers with no range check here. Whatever is set
        /// is handed to bound views unchanged.
        /// </summary>
        public Int32 CameraDepth
        {
            get { return CameraDepthProperty.GetValue(); }
            set { CameraDepthProperty.SetValue(value); }
        }

        public Property<int> PanelDepthProperty
        {
            get { return _privatePanelDepthProperty; }
        }

        public Int32 PanelDepth
        {
            get { return PanelDepthProperty.GetValue(); }
            set { PanelDepthProperty.SetValue(value); }
        }

        public Property<bool> ShowCloseButtonProperty
        {
            get { return _privateShowCloseButtonProperty; }
        }

        public Boolean ShowCloseButton
        {
            get { return ShowCloseButtonProperty.GetValue(); }
            set { ShowCloseButtonProperty.SetValue(value); }
        }

        public Property<bool> ShowBackDialogBtnProperty
        {
            get { return _privateShowBackDialogBtnProperty; }
        }

        public Boolean ShowBackDialogBtn
        {
            get { return ShowBackDialogBtnProperty.GetValue(); }
            set { ShowBackDialogBtnProperty.SetValue(value); }
        }

        public Property<bool> ShowBtnContinueForFreeProperty
        {
            get { return _privateShowBtnContinueForFreeProperty; }
        }

        public Boolean ShowBtnContinueForFree
        {
            get { return ShowBtnContinueForFreeProperty.GetValue(); }
            set { ShowBtnContinueForFreeProperty.SetValue(value); }
        }

        /// <summary>
        /// Forwards the click to the assigned callback through TryCall. This method and the two
        /// below change no dialog state themselves.
        /// </summary>
        public void OnSingleButtonClick()
        {
            OnSingleButtonAction.TryCall();
        }

        /// <summary>
        /// Confirm and cancel each have their own callback, so a dialog can react differently to
        /// each. Which buttons are visible depends on the flags, not on which callbacks are
        /// assigned.
        /// </summary>
        public void OnConfirmButtonClick()
        {
            OnConfirmButtonAction.TryCall();
        }

        public void OnCancelButtonClick()
        {
            OnCancelButtonAction.TryCall();
        }
    }
}
