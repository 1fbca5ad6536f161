/*
 * Edits one numeric property item through a slider, reading and writing only the first selected
 * object and handling only double, int or float values. Load attaches to the item's value,
 * metadata and PropertyChanged events and runs RefreshPropertyItem. That method sets the slider's
 * range from the value's type limits, then its value, then any minimum/maximum validation rules,
 * then slider metadata, so each later source overrides the earlier one. Moving the slider fires
 * OnValueChanged, which writes the value back cast to the item's current type and then refreshes;
 * the IsRefreshingPropertyItem and IsUpdating flags stop each path from re-entering the other.
 * Close must follow Load; it detaches the events and, unless CurrentItemLoadedInPropertyGrid is
 * set, disposes property boxes held by the selected objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Editors.MultiExtendable.Extensions;
using LanviTix.Properties.Validation;

namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Interaction logic for SliderItemEditor.xaml
    /// </summary>
    public partial class SliderItemEditor : IStylablePropertyItemEditor
    {
        #region fields

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(LabelMode),
                typeof(LabelMode),
                typeof(SliderItemEditor),
                new PropertyMetadata(LabelMode.Default));

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="SliderMaxValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SliderMaxValueProperty =
            DependencyProperty.Register(
                       nameof(SliderMaxValue),
                       typeof(double),
                       typeof(SliderItemEditor),
                       new PropertyMetadata(100.0));

        /// <summary>
        /// Identifies the <see cref="SliderMinValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SliderMinValueProperty =
            DependencyProperty.Register(
                       nameof(SliderMinValue),
                       typeof(double),
                       typeof(SliderItemEditor),
                       new PropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="SliderTickFrequency"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SliderTickFrequencyProperty =
            DependencyProperty.Register(
                       nameof(SliderTickFrequency),
                       typeof(double),
                       typeof(SliderItemEditor),
                       new PropertyMetadata(1.0));

        /// <summary>
        /// Identifies the <see cref="SliderToolTip"/> dependency property.
        /// </summary>
        private static readonly DependencyProperty SliderToolTipProperty = DependencyProperty.Register(
                    nameof(SliderToolTip),
                    typeof(string),
                    typeof(SliderItemEditor));

        /// <summary>
        /// Identifies the <see cref="SliderValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SliderValueProperty =
            DependencyProperty.Register(
                       nameof(SliderValue),
                       typeof(double),
                       typeof(SliderItemEditor),
                       new PropertyMetadata(0.0, OnValueChanged));

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(
            nameof(ViewMode),
            typeof(PropertyViewMode),
            typeof(SliderItemEditor),
            new PropertyMetadata(PropertyViewMode.PropertyGrid));

        /// <summary>
        /// Backing field of CurrentItem; assign through that property so the PropertyChanged
        /// subscription moves with it.
        /// </summary>
        private IPropertyItem currentItem;

        #endregion fields

        /// <summary>
        /// Initializes a new instance of the <see cref="SliderItemEditor"/> class.
        /// </summary>
        public SliderItemEditor() => InitializeComponent();

        /// <summary>
        /// False because every read and write in this editor uses only SelectedObjects[0].
        /// </summary>
        public bool MultiSelectionSupport => false;

        /// <summary>
        /// Gets or sets the view mode of a property item.
        /// </summary>
        public PropertyViewMode ViewMode
        {
            get => (PropertyViewMode)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        /// <summary>
        /// Gets or sets the display mode of a label.
        /// </summary>
        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            // Writes through the private key because the property is registered read-only;
            // SetViewMode sets it during Load.
            set => SetValue(LabelModePropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the maximum value of the <see cref="Slider"/>.
        /// </summary>
        public double SliderMaxValue
        {
            get => (double)GetValue(SliderMaxValueProperty);
            set => SetValue(SliderMaxValueProperty, value);
        }

        /// <summary>
        /// Gets or sets the minimum value of the <see cref="Slider"/>.
        /// </summary>
        public double SliderMinValue
        {
            get => (double)GetValue(SliderMinValueProperty);
            set => SetValue(SliderMinValueProperty, value);
        }

        /// <summary>
        /// Gets or sets the interval between tick marks.
        /// </summary>
        public double SliderTickFrequency
        {
            get => (double)GetValue(SliderTickFrequencyProperty);
            set => SetValue(SliderTickFrequencyProperty, value);
        }

        /// <summary>
        /// Gets the formatted tool tip for the <see cref="SliderValue"/> property.
        /// </summary>
        public string SliderToolTip
        {
            get => (string)GetValue(SliderToolTipProperty);
            private set => SetValue(SliderToolTipProperty, value);
        }

        /// <summary>
        /// Gets or sets the current value of the <see cref="Slider"/>.
        /// </summary>
        public double SliderValue
        {
            get => (double)GetValue(SliderValueProperty);
            set => SetValue(SliderValueProperty, value);
        }

        private IPropertyItem CurrentItem
        {
            get => currentItem;
            set
            {
                // The same reference is skipped so reassigning the current item does not subscribe
                // twice, and the old item is detached before the swap so it stops updating this
                // editor.
                if (!ReferenceEquals(currentItem, value))
                {
                    if (currentItem != null)
                    {
                        currentItem.PropertyChanged -= CurrentItemPropertyChanged;
                    }

                    currentItem = value;

                    if (currentItem != null)
                    {
                        currentItem.PropertyChanged += CurrentItemPropertyChanged;
                        // The slider is enabled only for writable items, and
                        // CurrentItemPropertyChanged keeps this in step when IsReadOnly changes
                        // later; assigning null leaves the enabled state unchanged.
                        slider.IsEnabled = !currentItem.IsReadOnly;
                    }
                }
            }
        }

        /// <summary>
        /// Close disposes the selected objects' property boxes only while this is false; Load and
        /// Close both reset it to false.
        /// </summary>
        private bool CurrentItemLoadedInPropertyGrid { get; set; }

        /// <summary>
        /// Set during RefreshPropertyItem so the SliderValue changes it makes are not written back
        /// by UpdateSelectedObjects.
        /// </summary>
        private bool IsRefreshingPropertyItem { get; set; }

        /// <summary>
        /// Set while UpdateSelectedObjects writes to the model so the ObjectValueChanged event
        /// raised by that write does not start a nested refresh.
        /// </summary>
        private bool IsUpdating { get; set; }

        /// <inheritdoc />
        public void Load(IPropertyItem propertyItem)
        {
            // The setter subscribes PropertyChanged and sets IsEnabled; a null propertyItem makes
            // the next line throw.
            CurrentItem = propertyItem;
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            CurrentItem.MetadataChanged += OnObjectMetadataChanged;
            CurrentItemLoadedInPropertyGrid = false;
            // Fills range, value and configuration from the new item; the SliderValue assignment
            // inside does not write back because IsRefreshingPropertyItem is set.
            RefreshPropertyItem();
            SetViewMode();
        }

        /// <inheritdoc />
        public void Close()
        {
            // Kept before CurrentItem is cleared so CleanupPropertyBoxes can still reach its
            // selected objects; CurrentItem must be non-null here, so Close without a prior Load
            // throws.
            var closedItem = CurrentItem;
            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            CurrentItem = null;

            if (!CurrentItemLoadedInPropertyGrid)
            {
                CleanupPropertyBoxes(closedItem);
            }

            CurrentItemLoadedInPropertyGrid = false;
            RefreshPropertyItem();
        }

        /// <summary>
        /// Runs for every SliderValue change, including those made by RefreshPropertyItem, which
        /// UpdateSelectedObjects ignores through IsRefreshingPropertyItem.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((SliderItemEditor)d).UpdateSelectedObjects();

        /// <summary>
        /// Disposes each selected object's value that is an IPropertyBox; other values are left
        /// alone, and a null item does nothing.
        /// </summary>
        private void CleanupPropertyBoxes(IPropertyItem propertyItem)
        {
            if (propertyItem == null)
            {
                return;
            }

            foreach (IPropertyItemObject selectedObject in propertyItem.SelectedObjects)
            {
                if (selectedObject.Value is IPropertyBox propertyBox)
                {
                    propertyBox.Dispose();
                }
            }
        }

        private void CurrentItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Null event args match no name, so such a call changes nothing; only an IsReadOnly
            // change re-evaluates the slider's enabled state.
            if (e?.PropertyName == "IsReadOnly")
            {
                slider.IsEnabled = !CurrentItem.IsReadOnly;
            }
        }

        private void MinMaxSetter(IPropertyValidation propertyValidation)
        {
            if (propertyValidation is MaximumValidationRule maximumRule)
            {
                IComparable maximum = maximumRule.AllowedMaximum;
                if (maximumRule.PropertyType != null && maximum != null)
                {
                    SliderMaxValue = Convert.ToDouble(maximum);
                }
            }

            if (propertyValidation is MinimumValidationRule minimumRule)
            {
                IComparable minimum = minimumRule.AllowedMinimum;
                if (minimumRule.PropertyType != null && minimum != null)
                {
                    SliderMinValue = Convert.ToDouble(minimum);
                }
            }
        }

        private void OnObjectMetadataChanged(object sender, EventArgs e) => RefreshPropertyItem();

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e) => RefreshPropertyItem();

        /// <summary>
        /// Returns without an item or while a write or refresh is already running, and re-enters on
        /// the UI thread through a blocking Dispatcher.Invoke when called from another thread.
        /// </summary>
        private void RefreshPropertyItem()
        {
            if (CurrentItem == null || IsUpdating || IsRefreshingPropertyItem)
            {
                return;
            }

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(RefreshPropertyItem));
                return;
            }

            try
            {
                IsRefreshingPropertyItem = true;
                // Later steps win: for an int value 5 with a maximum rule of 10 and no slider
                // metadata, SetTypMinMax gives int.MinValue to int.MaxValue, SetSliderValue sets
                // 5, and SetMinMax lowers the maximum to 10 while the minimum stays int.MinValue.
                SetTypMinMax();
                // Requires at least one selected object.
                SetSliderValue(CurrentItem.SelectedObjects[0].Value);
                SetMinMax();
                SetConfiguration(CurrentItem.SelectedObjects[0].Metadata);
                CurrentItemPropertyChanged(this, null);
            }
            finally
            {
                IsRefreshingPropertyItem = false;
            }
        }

        private void SetConfiguration(IDictionary<string, object> metadata)
        {
            // A missing key leaves sliderData null, so nothing changes; each configured value is
            // applied only when non-null, so metadata overrides just the bounds or tick frequency
            // it names.
            metadata.TryGetValue(PropertyDescriptorExtensions.SliderData, out object sliderData);
            if (sliderData is ISliderConfiguration configuration)
            {
                if (configuration.SliderTickFrequency != null)
                {
                    SliderTickFrequency = Convert.ToDouble(configuration.SliderTickFrequency);
                }

                if (configuration.SliderMaxValue != null)
                {
                    SliderMaxValue = Convert.ToDouble(configuration.SliderMaxValue);
                }

                if (configuration.SliderMinValue != null)
                {
                    SliderMinValue = Convert.ToDouble(configuration.SliderMinValue);
                }
            }
        }

        private void SetMinMax()
        {
            // A null list means no rules, leaving the type-based range in place.
            IReadOnlyList<IPropertyValidation> validations = PropertyDescriptorMetadata.GetValidations(CurrentItem.SelectedObjects[0]);
            if (validations != null)
            {
                foreach (IPropertyValidation validation in validations)
                {
                    MinMaxSetter(validation);
                }
            }
        }

        private void SetTypMinMax()
        {
            // The value's runtime type picks the limits; a null value throws here, and any other
            // type leaves whatever range was set before, initially 0 to 100.
            Type valueType = CurrentItem.SelectedObjects[0].Value.GetType();
            if (valueType == typeof(int))
            {
                SliderMaxValue = int.MaxValue;
                SliderMinValue = int.MinValue;
                return;
            }

            if (valueType == typeof(float))
            {
                SliderMaxValue = float.MaxValue;
                SliderMinValue = float.MinValue;
                return;
            }

            if (valueType == typeof(double))
            {
                SliderMaxValue = double.MaxValue;
                SliderMinValue = double.MinValue;
            }
        }

        /// <summary>
        /// Other value types leave SliderValue unchanged; the three accepted types match those in
        /// SetTypMinMax and UpdateSelectedObjects.
        /// </summary>
        private void SetSliderValue(object val)
        {
            if (val is double doubleValue)
            {
                SliderValue = doubleValue;
                return;
            }

            if (val is int intValue)
            {
                SliderValue = Convert.ToDouble(intValue);
                return;
            }

            if (val is float floatValue)
            {
                SliderValue = Convert.ToDouble(floatValue);
            }
        }

        private void SetViewMode()
        {
            // Compact, inline and toolbar views hide the label; other modes leave LabelMode as it
            // was, which starts as LabelMode.Default.
            switch (ViewMode)
            {
                case PropertyViewMode.Compact:
                case PropertyViewMode.Inline:
                case PropertyViewMode.Toolbar:
                    LabelMode = LabelMode.None;
                    break;
            }
        }

        private void UpdateSelectedObjects()
        {
            // Skips changes made by a refresh, so only slider moves made outside
            // RefreshPropertyItem reach the model.
            if (IsRefreshingPropertyItem || CurrentItem == null)
            {
                return;
            }

            try
            {
                // IsUpdating makes the refresh triggered by the write's ObjectValueChanged event
                // return early.
                IsUpdating = true;
                // The stored value's runtime type picks the cast, so the item keeps its type;
                // values of other types are not written.
                object currentValue = CurrentItem.SelectedObjects[0].Value;
                if (currentValue is double)
                {
                    CurrentItem.SelectedObjects[0].Value = SliderValue;
                }
                else if (currentValue is int)
                {
                    // The cast truncates toward zero, so 3.7 is stored as 3.
                    CurrentItem.SelectedObjects[0].Value = (int)SliderValue;
                }
                else if (currentValue is float)
                {
                    CurrentItem.SelectedObjects[0].Value = (float)SliderValue;
                }
            }
            finally
            {
                IsUpdating = false;
            }

            // Runs after IsUpdating is cleared so the slider is reset from the stored value, for
            // an int item from 3.7 back to 3.
            RefreshPropertyItem();
        }
    }
}
