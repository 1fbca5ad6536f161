/*
 * Shows the values of one multi-value property side by side as a row of equal-width text box
 * cells, each in its own grid column. Load reads the first selected object's value as
 * IMultiTextBoxData. CreateTextBoxes builds one descriptor per value through
 * CreatePropertyDescriptor and places one PropertyDescriptorView per value.
 * OnlyTextBoxEditorSelector makes each cell use TextBoxItemEditor. CurrentItem is the shared
 * state: Load sets it and subscribes three events, and Close unsubscribes them, clears it and
 * empties the grid. Every event ends in RefreshPropertyItem, which keeps the grid's enabled state
 * in step with the item's read-only flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.Properties.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors
{
    public partial class MultiTextBoxEditor : IPropertyItemEditor
    {
        /// <summary>
        /// The key lets this class write the read-only dependency property, while outside code can
        /// only read it through LabelModeProperty; a new editor starts at LabelMode.Default.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(LabelMode), typeof(LabelMode), typeof(MultiTextBoxEditor), new PropertyMetadata(LabelMode.Default));
        
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;
        
        public static readonly DependencyProperty TextBoxValueProperty = DependencyProperty.Register(
            "TextBoxValue", typeof(string), typeof(MultiTextBoxEditor));

        /// <summary>
        /// Value types that get a text box cell; a value matches if it is an instance of any entry,
        /// so subclasses and implementers of IPropertyDescriptor also qualify.
        /// </summary>
        private readonly List<Type> whiteList = new List<Type> { typeof(int), typeof(string), typeof(double), typeof(UxProperty<int>), typeof(UxProperty<string>), typeof(UxProperty<double>), typeof(IPropertyDescriptor)};

        private readonly ILogger logger = LoggerFactory.GetLogger<MultiTextBoxEditor>();

        /// <inheritdoc />
        public MultiTextBoxEditor()
        {
            InitializeComponent();
        }

        /// <inheritdoc />
        bool IPropertyItemEditor.MultiSelectionSupport => false;

        /// <inheritdoc />
        void IPropertyItemEditor.Load(IPropertyItem propertyItem)
        {
            // Nothing is subscribed or built unless there is a first selected object whose value
            // is IMultiTextBoxData; only that first object is read, matching MultiSelectionSupport
            // being false.
            if (propertyItem == null || propertyItem.SelectedObjects?.Count == 0 ||
                propertyItem?.SelectedObjects?[0]?.Value is not IMultiTextBoxData multiTextBoxData)
            {
                return;
            }

            // A failure while subscribing or building cells is logged rather than thrown, so a
            // partly built row can stay visible.
            try
            {
                CurrentItem = propertyItem;
                // PropertyChanged and MetadataChanged share one handler because both only need the
                // enabled state refreshed.
                CurrentItem.PropertyChanged += OnObjectMetadataChanged;
                CurrentItem.ObjectValueChanged += OnObjectValueChanged;
                CurrentItem.MetadataChanged += OnObjectMetadataChanged;
                SetupOnPropertyChanged();
                CreateTextBoxes(propertyItem, multiTextBoxData);
            }
            catch (Exception e)
            {
                logger.Error(() => $"Exception in Loading: {e}");
            }

            // Runs even after a caught exception, so the enabled state is applied whenever
            // CurrentItem was set.
            RefreshPropertyItem();
        }

        /// <inheritdoc />
        void IPropertyItemEditor.Close()
        {
            // Unsubscribes the same three handlers Load attached, so a closed editor no longer
            // reacts to the old item.
            if (CurrentItem != null)
            {
                CurrentItem.PropertyChanged -= OnObjectMetadataChanged;
                CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
                CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            }

            CurrentItem = null;
            // Removing both cells and columns leaves an empty grid, ready for the next Load to add
            // columns from index 0 again.
            Grid?.Children.Clear();
            Grid?.ColumnDefinitions.Clear();
        }

        /// <summary>
        /// Gets the LabelMode
        /// </summary>
        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }

        private IPropertyItem CurrentItem { get; set; }

        private bool IsUpdating { get; set; }

        /// <summary>
        /// Returns the descriptor for one value. An existing descriptor is reused and takes only
        /// the unit from the first selected object's metadata. Other values are wrapped in a new
        /// descriptor named by their index, for example "2" for the third value, and receive a copy
        /// of all of that object's metadata. An unsupported type yields null and posts an error
        /// message.
        /// </summary>
        private IPropertyDescriptor CreatePropertyDescriptor(IPropertyItem propertyItem, object value, int index)
        {
            if (value is IPropertyDescriptor existingDescriptor)
            {
                var unit = PropertyDescriptorMetadata.GetUnit(propertyItem.SelectedObjects[0]);
                if (unit != null)
                {
                    PropertyDescriptorMetadata.SetUnit(existingDescriptor, unit);
                }
                return existingDescriptor;
            }

            IPropertyDescriptor propertyDescriptor;
            if (value is IProperty property)
            {
                propertyDescriptor = PropertySetup.For(property);
            }
            else if (value is double doubleValue)
            {
                propertyDescriptor = PropertySetup.For($"{index}", doubleValue);
            }
            else if (value is string stringValue)
            {
                propertyDescriptor = PropertySetup.For($"{index}", stringValue);
            }
            else if (value is int intValue)
            {
                propertyDescriptor = PropertySetup.For($"{index}", intValue);
            }
            else
            {
                IoC.Get<IMessageService>().AppendMessage("DataType not implemented yet!", MessageLevel.Error);

                propertyDescriptor = null;
            }

            if (propertyDescriptor != null)
            {
                propertyItem.SelectedObjects[0].Metadata.ForEach(x => propertyDescriptor.Metadata.Add(x.Key, x.Value));
            }

            return propertyDescriptor;
        }

        private void CreateTextBoxes(IPropertyItem propertyItem, IMultiTextBoxData multiTextBoxData)
        {
            for (var index = 0; index < multiTextBoxData.Values.Count; index++)
            {
                if (whiteList.Exists(m => m.IsInstanceOfType(multiTextBoxData.Values[index])))
                {
                    var propertyDescriptor = CreatePropertyDescriptor(propertyItem, multiTextBoxData.Values[index], index);
                    // A per-index entry in the unit list overrides the unit set earlier. For
                    // example, with the list ["mm", "", "deg"], value 0 gets "mm", value 1 keeps
                    // its earlier unit because the entry is empty, and value 2 gets "deg"; indexes
                    // past the list's end are left alone.
                    if (propertyItem.SelectedObjects[0].Metadata.TryGetValue(
                            PropertyDescriptorMetadata.UnitListKey, out var unitListObj) && unitListObj is List<string> unitList && unitList.Count > index && !string.IsNullOrEmpty(unitList[index]))
                    {
                        PropertyDescriptorMetadata.SetUnit(propertyDescriptor, unitList[index]);
                    }
                    var propertyView = new PropertyDescriptorView
                    {
                        EditorSelector = new OnlyTextBoxEditorSelector(),
                        PropertyDescriptor = propertyDescriptor,
                        ViewMode = PropertyViewMode.CellEdit
                    };

                    if (propertyView != null)
                    {
                        // Each cell gets a star-width column, so all cells share the width
                        // equally; the column index equals the value's index.
                        var columnDef = new ColumnDefinition();
                        columnDef.Width = new GridLength(1, GridUnitType.Star);
                        Grid.ColumnDefinitions.Add(columnDef);
                        System.Windows.Controls.Grid.SetColumn(propertyView, index);
                        Grid.Children.Add(propertyView);
                    }
                }
                else
                {
                    // An unsupported value still adds an empty column, so later values keep column
                    // number equal to their index. For example, with values [1.5, someObject,
                    // "a"], column 1 stays blank and "a" still lands in column 2.
                    Grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    IoC.Get<IMessageService>().AppendMessage("DataType not implemented yet!", MessageLevel.Error);
                }
            }
        }

        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            RefreshPropertyItem();
        }

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            RefreshPropertyItem();
        }

        /// <summary>
        /// Only the grid's enabled state is refreshed. IsUpdating blocks re-entry if setting it
        /// raises events that call back here, and the finally block makes sure the flag is reset if
        /// the setter throws.
        /// </summary>
        private void RefreshPropertyItem()
        {
            if (CurrentItem == null || IsUpdating)
            {
                return;
            }

            IsUpdating = true;

            try
            {
                // The grid is enabled only when IsReadOnly is exactly false.
                Grid.IsEnabled = CurrentItem?.IsReadOnly == false;
            }
            finally
            {
                IsUpdating = false;
            }
        }
    }

    internal class OnlyTextBoxEditorSelector : IEditorSelector
    {
        /// <summary>
        /// Ignores the selected object and picks TextBoxItemEditor for any non-null descriptor; a
        /// null descriptor yields null, meaning no editor type.
        /// </summary>
        public Type GetEditorType(object selectedObject, IPropertyDescriptor property)
        {
            if (property == null)
            {
                return null;
            }

            return typeof(TextBoxItemEditor);
        }
    }
}
