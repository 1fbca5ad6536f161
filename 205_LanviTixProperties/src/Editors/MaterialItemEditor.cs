using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Property-grid editor that binds one material value to the selected objects and offers the
    /// allowed materials as key/value choices. The IsRefreshingPropertyItem and IsUpdating guards
    /// keep reads and writes from triggering each other in a loop.
    /// </summary>
    public class MaterialItemEditor : Control, IPropertyItemEditor
    {
        /// <summary>
        /// AllowedValuesProperty
        /// </summary>
        public static readonly DependencyProperty AllowedValuesProperty =
            DependencyProperty.Register("AllowedValues", typeof(IList), typeof(MaterialItemEditor), 
                new PropertyMetadata(null));

        /// <summary>
        /// ValueProperty
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(TelveVo.Create3D.IMaterial), typeof(MaterialItemEditor), 
                new PropertyMetadata(null, OnValueChanged));

        /// <summary>
        /// LabelModePropertyKey
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey =
            DependencyProperty.RegisterReadOnly("LabelMode", typeof(LabelMode), typeof(MaterialItemEditor),
                new PropertyMetadata(LabelMode.Default));

        /// <summary>
        /// LabelModeProperty
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        static MaterialItemEditor()
        {

            DefaultStyleKeyProperty.OverrideMetadata(typeof(MaterialItemEditor), new FrameworkPropertyMetadata(typeof(MaterialItemEditor)));
        }

        /// <summary>
        /// Reports no multi-selection support, yet the update loop writes to every object in
        /// SelectedObjects.
        /// </summary>
        public bool MultiSelectionSupport => false;

        public void Load(IPropertyItem propertyItem)
        {
            CurrentItem = propertyItem;
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            CurrentItem.MetadataChanged += OnObjectMetadataChanged;
            RefreshPropertyItem();
        }

        public void Close()
        {
            // Close may run more than once or before Load, and in those cases it does nothing.
            if (CurrentItem == null)
                return;

            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            CurrentItem = null;
            // Cleared after CurrentItem is set to null, so the resulting OnValueChanged sees no
            // item and writes nothing back.
            AllowedValues = null;
            Value = null;
        }

        /// <summary>
        /// Value
        /// </summary>
        public TelveVo.Create3D.IMaterial Value
        {
            get { return (TelveVo.Create3D.IMaterial)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// AllowedValues
        /// </summary>
        public IList AllowedValues
        {
            get { return (IList)GetValue(AllowedValuesProperty); }
            set { SetValue(AllowedValuesProperty, value); }
        }

        /// <summary>
        /// LabelMode
        /// </summary>
        public LabelMode LabelMode
        {
            get { return (LabelMode)GetValue(LabelModeProperty); }
            set { SetValue(LabelModePropertyKey, value); }
        }
        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// if true this instance is refreshing property item only, so don't update the property value
        /// </summary>
        private bool IsRefreshingPropertyItem { get; set; }

        /// <summary>
        /// if true event triggered by this instance, so don't refresh
        /// </summary>
        private bool IsUpdating { get; set; }

        /// <summary>
        /// called when Value property is changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MaterialItemEditor)d).UpdateSelectedObjects();
        }

        /// <summary>
        /// called when property item value is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            RefreshPropertyItem();
        }

        /// <summary>
        /// called when property item is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            RefreshPropertyItem();
        }

        /// <summary>
        /// refresh this editor with current value from property item
        /// </summary>
        private void RefreshPropertyItem()
        {
            // Skips while this editor is writing values itself, so the change events raised by its
            // own writes do not reload the fields in the middle of an update.
            if (CurrentItem == null || IsUpdating)
                return;

            try
            {
                // Set before Value is assigned because that assignment raises OnValueChanged;
                // without the flag the value just read would be written straight back to every
                // selected object.
                IsRefreshingPropertyItem = true;
                AllowedValues = GetAllowedValues();
                // Reads only the first selected object, so SelectedObjects must hold at least one
                // entry. A value that is not an IMaterial becomes null here.
                Value = CurrentItem.SelectedObjects[0].Value as TelveVo.Create3D.IMaterial;
            }
            finally
            {
                IsRefreshingPropertyItem = false;
            }
        }

        /// <summary>
        /// get allowed material values of the first selected object
        /// </summary>
        /// <returns></returns>
        private IList GetAllowedValues()
        {
            List<object> result = new List<object>();
            // Each allowed value is wrapped as a key/value model whose Key is the display name,
            // and the list is built from the first selected object's metadata only.
            result.AddRange(PropertyDescriptorMetadata.GetAllowedValues(CurrentItem.SelectedObjects[0]).Select(i => new TelveVo.UX.Shared.PropertyAllowedValueModel { Key = i.DisplayName, Value = i.Value }));

            return result;
        }

        /// <summary>
        /// update values of all selected objects
        /// </summary>
        private void UpdateSelectedObjects()
        {
            // A change that comes from RefreshPropertyItem, or one made after Close, is not
            // written back to the objects.
            if (IsRefreshingPropertyItem || CurrentItem == null)
                return;

            try
            {
                IsUpdating = true;

                // Iterates over a copy, so objects whose setters change the selection while the
                // loop runs do not break the enumeration.
                foreach (IPropertyItemObject propertyItemObject in CurrentItem.SelectedObjects.ToArray())
                    propertyItemObject.Value = Value;
            }
            finally
            {
                IsUpdating = false;
            }
        }
    }
}
