/*
 * Presents a property item as a combo box of allowed values and writes the chosen value back to
 * every selected object. Load subscribes to the item's value and metadata events and calls
 * RefreshPropertyItem. RefreshPropertyItem builds the list of allowed values that all selected
 * objects share, selects the matching entry or a multiple-values marker string, and re-validates.
 * A change of SelectedItem goes through UpdateSelectedObjects, which validates and writes the
 * value, or restores the captured original values when the marker is chosen. The flags
 * IsRefreshingPropertyItem and IsUpdating keep the refresh and write paths from triggering each
 * other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LanviTix.Properties.Properties;

namespace LanviTix.Properties.Editors
{
    public class ComboBoxItemEditor : Control, IStylablePropertyItemEditor
    {
        /// <summary>
        /// Holds the list built by GetAllowedValues: the marker string first when the values
        /// differ, then the shared AllowedValue entries.
        /// </summary>
        public static readonly DependencyProperty AllowedValuesProperty = DependencyProperty.Register(nameof(AllowedValues), typeof(IList), typeof(ComboBoxItemEditor), new PropertyMetadata(null));
        private static readonly DependencyPropertyKey HasMultipleValuesPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasMultipleValues), typeof(bool), typeof(ComboBoxItemEditor), new PropertyMetadata(false));
        public static DependencyProperty HasMultipleValuesProperty = HasMultipleValuesPropertyKey.DependencyProperty;
        /// <summary>
        /// Every change of SelectedItem, including one pushed by a binding from the combo box, runs
        /// UpdateSelectedObjects.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(ComboBoxItemEditor), new PropertyMetadata(null, OnSelectedItemChanged));
        public static readonly DependencyProperty MultipleValuesTemplateProperty = DependencyProperty.Register(nameof(MultipleValuesTemplate), typeof(DataTemplate), typeof(ComboBoxItemEditor), new PropertyMetadata(null));
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(ComboBoxItemEditor), new PropertyMetadata(null));
        public static readonly DependencyPropertyKey HasDescriptionPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasDescription), typeof(bool), typeof(ComboBoxItemEditor), new PropertyMetadata(false));
        public static readonly DependencyProperty DetailedValuesTemplateProperty = DependencyProperty.Register(nameof(DetailedValuesTemplate), typeof(DataTemplate), typeof(ComboBoxItemEditor), new PropertyMetadata(null));
        /// <summary>
        /// Registered read-only, but the public LabelMode setter writes it through the key, so code
        /// can still set it.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(ComboBoxItemEditor), new PropertyMetadata(LabelMode.Default));
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        public static DependencyProperty HasDescriptionProperty = HasDescriptionPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey CustomTemplateSelectorPropertyKey = DependencyProperty.RegisterReadOnly(nameof(CustomTemplateSelector), typeof(DataTemplateSelector), typeof(ComboBoxItemEditor), new PropertyMetadata(null));
        public static DependencyProperty CustomTemplateSelectorProperty = CustomTemplateSelectorPropertyKey.DependencyProperty;

        /// <summary>
        /// Backing field for CurrentValidation, compared by reference in the setter.
        /// </summary>
        private ValidationResponse currentValidation;

        static ComboBoxItemEditor()
        {
            // Makes the control look up its default style and template by this type rather than by
            // Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxItemEditor), new FrameworkPropertyMetadata(typeof(ComboBoxItemEditor)));
        }

        public event EventHandler CurrentValidationChanged;

        /// <summary>
        /// Tells callers this editor can edit several selected objects at once; derived editors may
        /// override it.
        /// </summary>
        public virtual bool MultiSelectionSupport => true;

        /// <summary>
        /// Handlers are attached before the first refresh, so later value or metadata changes
        /// re-run RefreshPropertyItem.
        /// </summary>
        public virtual void Load(IPropertyItem propertyItem)
        {
            this.CurrentItem = propertyItem;
            this.CurrentItem.ObjectValueChanged += this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged += this.OnObjectMetadataChanged;
            this.RefreshPropertyItem();
        }

        /// <summary>
        /// Returns at once before Load or on a second call, since CurrentItem is then null.
        /// </summary>
        public virtual void Close()
        {
            if (this.CurrentItem == null)
            {
                return;
            }

            this.CurrentItem.ObjectValueChanged -= this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged -= this.OnObjectMetadataChanged;
            // Cleared before the resets below, so the SelectedItem change callback finds no item
            // and writes nothing back to the objects.
            this.CurrentItem = null;
            this.OriginalValues = null;
            this.AllowedValues = null;
            this.SelectedItem = null;
            this.CustomTemplateSelector = null;
            this.CurrentValidation = null;
            this.CurrentValidator = null;
        }

        public PropertyViewMode ViewMode
        {
            get { return (PropertyViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(PropertyViewMode), typeof(ComboBoxItemEditor), new PropertyMetadata(PropertyViewMode.PropertyGrid));

        public void Refresh()
        {
            this.RefreshPropertyItem();
        }

        /// <summary>
        /// Raises CurrentValidationChanged only when a different response instance is assigned.
        /// </summary>
        public ValidationResponse CurrentValidation
        {
            get => this.currentValidation;
            private set
            {
                if (this.currentValidation == value)
                {
                    return;
                }

                this.currentValidation = value;
                this.CurrentValidationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IList AllowedValues
        {
            get => (IList)GetValue(AllowedValuesProperty);
            set => SetValue(AllowedValuesProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool HasMultipleValues
        {
            get => (bool)GetValue(HasMultipleValuesProperty);
            private set => SetValue(HasMultipleValuesPropertyKey, value);
        }

        public DataTemplateSelector CustomTemplateSelector
        {
            get => (DataTemplateSelector) GetValue(CustomTemplateSelectorProperty);
            private set => SetValue(CustomTemplateSelectorPropertyKey, value);
        }

        public bool HasDescription
        {
            get => (bool)GetValue(HasDescriptionProperty);
            private set => SetValue(HasDescriptionPropertyKey, value);
        }

        public DataTemplate MultipleValuesTemplate
        {
            get => (DataTemplate)GetValue(MultipleValuesTemplateProperty);
            set => SetValue(MultipleValuesTemplateProperty, value);
        }

        public DataTemplate DetailedValuesTemplate
        {
            get => (DataTemplate)GetValue(DetailedValuesTemplateProperty);
            set => SetValue(DetailedValuesTemplateProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }

        protected IPropertyItem CurrentItem { get; set; }
        /// <summary>
        /// Values of each selected object captured at the last refresh, in SelectedObjects order;
        /// they are restored when the multiple-values marker is chosen.
        /// </summary>
        protected object[] OriginalValues { get; set; }
        /// <summary>
        /// True while RefreshPropertyItem sets SelectedItem, so the change callback does not write
        /// the refreshed value back.
        /// </summary>
        protected bool IsRefreshingPropertyItem { get; set; }
        /// <summary>
        /// True while UpdateSelectedObjects writes values, so the change events those writes raise
        /// do not start a refresh mid-update.
        /// </summary>
        protected bool IsUpdating { get; set; }
        private IPropertyItemValidator CurrentValidator { get; set; }

        public override void OnApplyTemplate()
        {
            // A template without a part named comboBox gets no template selector.
            var comboBox = (ComboBox)this.GetTemplateChild("comboBox");
            if (comboBox != null)
            {
                comboBox.ItemTemplateSelector = new ComboBoxItemEditorTemplateSelector(this);
            }
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);

            // When focus leaves the editor, it reloads from the item so the display matches the
            // stored values, for example after a selection that failed validation and was not
            // written.
            if (!this.IsKeyboardFocusWithin)
            {
                this.RefreshPropertyItem();
            }
        }

        protected virtual void RefreshPropertyItem()
        {
            // Skipped while values are being written, because those writes raise
            // ObjectValueChanged, which would otherwise re-enter here.
            if (this.CurrentItem == null || this.IsUpdating)
            {
                return;
            }

            try
            {
                this.IsRefreshingPropertyItem = true;
                this.CurrentValidator = this.CurrentItem.GetValidator();

                this.CustomTemplateSelector = GetCustomTemplateSelector();
                // Order matters: HasMultipleValues must be set before GetAllowedValues, which
                // reads it to prepend the marker. AllowedValues must be set before SelectedItem,
                // whose lookup searches it.
                this.HasMultipleValues = this.CurrentItem.HasMultipleValues();
                this.OriginalValues = this.CurrentItem.SelectedObjects.Select(i => i.Value).ToArray();
                this.AllowedValues = this.GetAllowedValues();
                // When the values differ, the marker string is selected. Otherwise it is the entry
                // whose Value equals the first object's value, or null if no allowed entry
                // matches.
                this.SelectedItem = this.HasMultipleValues
                    ? Properties.Resources.MultipleValuesInfo
                    : this.GetSelectedItemForValue(this.CurrentItem.SelectedObjects[0].Value);
                // HasDescription switches the drop-down to the detailed template when any shared
                // allowed value has a non-empty description.
                this.HasDescription = this.GetCombinedAllowedValues()
                    .Any(value => !string.IsNullOrEmpty(value.Description));
            }
            finally
            {
                // Runs even if a step throws, so the flag is always cleared and validation follows
                // whatever SelectedItem ended up as.
                this.IsRefreshingPropertyItem = false;
                this.RefreshValidation();
            }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ComboBoxItemEditor)d).UpdateSelectedObjects();
        }

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            // Dispatcher.Invoke runs the refresh synchronously on the control's thread, since
            // dependency properties can only be set there and the event may come from another
            // thread.
            this.Dispatcher.Invoke(this.RefreshPropertyItem);
        }

        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(this.RefreshPropertyItem);
        }

        private object GetSelectedItemForValue(object value)
        {
            // Only AllowedValue entries are searched, so the marker string never matches; static
            // Equals also accepts null on either side.
            return this.AllowedValues.OfType<AllowedValue>().FirstOrDefault(v => Equals(v.Value, value));
        }

        private DataTemplateSelector GetCustomTemplateSelector()
        {
            if (this.CurrentItem == null)
            {
                return null;
            }

            // Only the first selected object's metadata is consulted.
            if (this.CurrentItem.SelectedObjects[0].Metadata
                .TryGetValue(PropertyDescriptorMetadata.CustomContentTemplateSelectorKey, out var templateSelector) &&
                templateSelector is DataTemplateSelector dataTemplateSelector)
            {
                return dataTemplateSelector;
            }
            return null;
        }

        private IList GetAllowedValues()
        {
            var allowedValues = new List<object>();

            if (this.HasMultipleValues)
            {
                // The marker goes first, so it appears at the top of the list as the entry
                // SelectedItem shows when the values differ.
                allowedValues.Add(Properties.Resources.MultipleValuesInfo);
            }

            allowedValues.AddRange(this.GetCombinedAllowedValues());

            return allowedValues;
        }

        /// <summary>
        /// Keeps only the allowed values that every selected object offers with equal Value,
        /// DisplayName and Description. If the first object allows Red, Green and Blue and the
        /// second allows Green and Blue, the result is Green and Blue. If any object after the
        /// first has no allowed values, the result is empty.
        /// </summary>
        private IEnumerable<AllowedValue> GetCombinedAllowedValues()
        {
            var combinedAllowedValues = new List<AllowedValue>(
                PropertyDescriptorMetadata.GetAllowedValues(this.CurrentItem.SelectedObjects[0]));

            for (var i = 1; i < this.CurrentItem.SelectedObjects.Count; ++i)
            {
                var allowedValues = PropertyDescriptorMetadata.GetAllowedValues(this.CurrentItem.SelectedObjects[i]);
                if (allowedValues == null)
                {
                    return Array.Empty<AllowedValue>();
                }

                // Walks backwards so RemoveAt does not shift entries that are still to be checked.
                for (var j = combinedAllowedValues.Count - 1; j >= 0; j--)
                {
                    var allowedValue = combinedAllowedValues[j];
                    if (!allowedValues.Any(a =>
                            Equals(a.Value, allowedValue.Value) &&
                            Equals(a.DisplayName, allowedValue.DisplayName) &&
                            Equals(a.Description, allowedValue.Description)))
                    {
                        combinedAllowedValues.RemoveAt(j);
                    }
                }
            }

            return combinedAllowedValues;
        }

        private void UpdateSelectedObjects()
        {
            // Ignored while a refresh is setting SelectedItem, and after Close.
            if (this.IsRefreshingPropertyItem || this.CurrentItem == null)
            {
                return;
            }

            try
            {
                this.IsUpdating = true;

                if (this.SelectedItem is AllowedValue allowedValue)
                {
                    var value = allowedValue.Value;
                    // With no validator, the value counts as valid.
                    var validation = this.CurrentValidator?.Validate(value) ?? ValidationResponse.Success;
                    // An error leaves the objects unchanged; the finally block still refreshes
                    // validation, so the error is reported through CurrentValidation.
                    if (validation.Type == ValidationStatus.Error)
                    {
                        return;
                    }

                    // Iterates over a copy, so changes to SelectedObjects raised by the writes
                    // cannot disturb the loop.
                    foreach (var selectedItem in this.CurrentItem.SelectedObjects.ToArray())
                    {
                        selectedItem.Value = allowedValue.Value;
                    }
                }
                else if (this.SelectedItem is string)
                {
                    // A string SelectedItem is the multiple-values marker: choosing it puts each
                    // object back to the value it had at the last refresh.
                    this.SetOriginalValues();
                }
            }
            finally
            {
                this.IsUpdating = false;
                this.RefreshValidation();
            }
        }

        private void SetOriginalValues()
        {
            // Pairs OriginalValues with SelectedObjects by position, so it relies on the selection
            // having the same order and count as at the last refresh.
            for (var i = 0; i < this.CurrentItem.SelectedObjects.Count; ++i)
            {
                this.CurrentItem.SelectedObjects[i].Value = this.OriginalValues[i];
            }
        }

        /// <summary>
        /// Clears validation for the marker string or any other non-AllowedValue selection;
        /// otherwise it validates the chosen value.
        /// </summary>
        private void RefreshValidation()
        {
            if (this.CurrentItem == null)
            {
                this.CurrentValidation = null;
                return;
            }

            if (this.SelectedItem is string)
            {
                this.CurrentValidation = null;
            } 
            else if (this.SelectedItem is AllowedValue allowedValue)
            {
               this.CurrentValidation = this.CurrentValidator?.Validate(allowedValue.Value) ?? ValidationResponse.Success;
            }
            else
            {
               this.CurrentValidation = null;
            }
        }
    }

    /// <summary>
    /// Picks templates for the combo box entries from the editor's state, deferring entirely to a
    /// custom selector from metadata when one is set.
    /// </summary>
    public class ComboBoxItemEditorTemplateSelector : DataTemplateSelector
    {
        private readonly ComboBoxItemEditor editor;

        public ComboBoxItemEditorTemplateSelector(ComboBoxItemEditor editor)
        {
            this.editor = editor;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (this.editor.CustomTemplateSelector != null)
            {
                return this.editor.CustomTemplateSelector.SelectTemplate(item, container);
            }

            // Walks up from the container's parent; finding a ComboBoxItem ancestor means the item
            // is shown in the drop-down list rather than in the closed selection box.
            while (container != null)
            {
                container = VisualTreeHelper.GetParent(container);

                if (container is ComboBoxItem)
                {
                    if (item is string)
                    {
                        return this.editor.MultipleValuesTemplate;
                    }

                    // Drop-down entries use the detailed template when any allowed value has a
                    // description.
                    return this.editor.HasDescription
                        ? this.editor.DetailedValuesTemplate
                        : this.editor.ItemTemplate;
                }
            }
            
            // Outside a ComboBoxItem, as in the closed selection box, non-marker items use the
            // plain item template.
            return item is string
                ? this.editor.MultipleValuesTemplate
                : this.editor.ItemTemplate;
        }
    }
}
