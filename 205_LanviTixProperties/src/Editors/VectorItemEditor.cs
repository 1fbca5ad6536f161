/*
 * Edits a Vector3 property through three double dependency properties, one per component, plus
 * read-only Unit and LabelMode. Load subscribes to the item's value and metadata events, then
 * copies the first selected object's vector and unit into the editor. Changing any component
 * writes a new Vector3 built from all three components to every selected object, and Close
 * unsubscribes. Two flags break the feedback loop: IsRefreshingPropertyItem stops the component
 * assignments made during a refresh from writing back, and IsUpdating stops value events raised by
 * the write from refreshing midway. One refresh runs after the write ends.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelveVo.Create3D;

namespace LanviTix.Properties.Editors
{
    public class VectorItemEditor : Control, IPropertyItemEditor
    {
        /// <summary>
        /// All three components share OnValueChanged and start at 0.
        /// </summary>
        public static readonly DependencyProperty ValueXProperty = DependencyProperty.Register("ValueX",
                                                                                               typeof(double),
                                                                                               typeof(VectorItemEditor),
                                                                                               new PropertyMetadata(default(double),
                                                                                                                    OnValueChanged));

        public static readonly DependencyProperty ValueYProperty = DependencyProperty.Register("ValueY",
                                                                                               typeof(double),
                                                                                               typeof(VectorItemEditor),
                                                                                               new PropertyMetadata(default(double),
                                                                                                                    OnValueChanged));

        public static readonly DependencyProperty ValueZProperty = DependencyProperty.Register("ValueZ",
                                                                                               typeof(double),
                                                                                               typeof(VectorItemEditor),
                                                                                               new PropertyMetadata(default(double),
                                                                                                                    OnValueChanged));
        #region UNIT

        /// <summary>
        /// Registered read-only, so only code holding this key can set it.
        /// </summary>
        private static readonly DependencyPropertyKey UnitPropertyKey = DependencyProperty.RegisterReadOnly("Unit",
                                                                                                             typeof(string),
                                                                                                             typeof(VectorItemEditor),
                                                                                                             new PropertyMetadata(null));

        public static DependencyProperty UnitProperty = UnitPropertyKey.DependencyProperty;
        #endregion

        #region LABEL MODE

        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly("LabelMode",
                                                                                                                 typeof(LabelMode),
                                                                                                                 typeof(VectorItemEditor),
                                                                                                                 new PropertyMetadata(LabelMode.Default));

        /// <summary>
        /// Public handle for reading and binding. Writes go through the key.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;
        #endregion

        public double ValueX
        {
            get => (double)GetValue(ValueXProperty);
            set => SetValue(ValueXProperty, value);
        }

        public double ValueY
        {
            get => (double)GetValue(ValueYProperty);
            set => SetValue(ValueYProperty, value);
        }

        public double ValueZ
        {
            get => (double)GetValue(ValueZProperty);
            set => SetValue(ValueZProperty, value);
        }

        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            private set => SetValue(UnitPropertyKey, value);
        }

        /// <summary>
        /// Although the property is registered read-only, this public setter writes through the
        /// key, so outside code can still set it.
        /// </summary>
        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }

        private IPropertyItem CurrentItem { get; set; }

        private bool IsRefreshingPropertyItem { get; set; } = false;

        private bool IsUpdating { get; set; }

        /// <summary>
        /// Makes WPF look up this control's default style by its own type.
        /// </summary>
        static VectorItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VectorItemEditor),
                                                     new FrameworkPropertyMetadata(typeof(VectorItemEditor)));
        }

        /// <summary>
        /// WPF calls this only when a component's value actually changes, so assigning the same
        /// number writes nothing.
        /// </summary>
        private static void OnValueChanged(DependencyObject d,
                                           DependencyPropertyChangedEventArgs e)
        {
            ((VectorItemEditor)d).UpdateSelectedObjects();
        }

        void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            RefreshPropertyItem();
        }

        void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            RefreshPropertyItem();
        }

        /// <summary>
        /// Update the various properties of the editor based on the CurrentItem.
        /// </summary>
        void RefreshPropertyItem()
        {
            // Skipped while writing to the selected objects, since the write finishes with its own
            // refresh.
            if (CurrentItem == null || IsUpdating)
            {
                return;
            }

            try
            {
                IsRefreshingPropertyItem = true;

                // The units of all selected objects are deduplicated and collapsed by
                // UniqueOrDefault.
                Unit = CurrentItem.SelectedObjects.Select(o => PropertyDescriptorMetadata.GetUnit(o))
                                  .Distinct()
                                  .UniqueOrDefault();

                // Only the first selected object is read, and the cast fails if its value is not a
                // Vector3.
                var value = (Vector3)CurrentItem.SelectedObjects[0].Value;
                // Each assignment fires OnValueChanged, but IsRefreshingPropertyItem makes
                // UpdateSelectedObjects return without writing.
                ValueX = value.X;
                ValueY = value.Y;
                ValueZ = value.Z;
            }
            finally
            {
                IsRefreshingPropertyItem = false;
            }
        }
        #region IPropertyItemEditor IMPLEMENTATION

        public bool MultiSelectionSupport => false;

        /// <summary>
        /// Subscribes before the first refresh so later value and metadata changes keep the editor
        /// current.
        /// </summary>
        public void Load(IPropertyItem propertyItem)
        {
            CurrentItem = propertyItem;
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            CurrentItem.MetadataChanged += OnObjectMetadataChanged;
            RefreshPropertyItem();
        }

        public void Close()
        {
            if (CurrentItem == null)
            {
                return;
            }

            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            CurrentItem = null;

            // Unit is cleared, but the X, Y and Z values keep their last numbers.
            Unit = null;
        }

        /// <summary>
        /// Updates the selected objects with the current value.
        /// </summary>
        void UpdateSelectedObjects()
        {
            if (IsRefreshingPropertyItem || CurrentItem == null)
            {
                return;
            }

            try
            {
                IsUpdating = true;

                // Every selected object gets a new vector built from all three components. For
                // example, changing X to 2 while Y=0 and Z=5 writes (2, 0, 5).
                foreach (var propertyItemObject in CurrentItem.SelectedObjects)
                {
                    propertyItemObject.Value = new Vector3(ValueX, ValueY, ValueZ);
                }
            }
            finally
            {
                IsUpdating = false;

                // Runs after IsUpdating is cleared, so the editor then shows what the first object
                // actually holds after the write.
                RefreshPropertyItem();
            }
        }
        #endregion

    }
}
