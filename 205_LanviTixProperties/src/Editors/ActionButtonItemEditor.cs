using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using TelveVo.UX.Shared;
using Application = System.Windows.Application;

namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Editor for action buttons
    /// </summary>
    public class ActionButtonItemEditor : Control, IStylablePropertyItemEditor
    {
        /// <summary>
        /// This is a read-only dependency property. Only this control sets it, through the private
        /// key, from the loaded item.
        /// </summary>
        private static readonly DependencyPropertyKey ActionItemPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(ActionItem), typeof(IActionItem), typeof(ActionButtonItemEditor),
            new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="ActionItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ActionItemProperty = ActionItemPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly("LabelMode",
            typeof(LabelMode), typeof(ActionButtonItemEditor),
            new PropertyMetadata(LabelMode.Default));

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(nameof(ViewMode), typeof(PropertyViewMode), typeof(ActionButtonItemEditor), 
            new PropertyMetadata(PropertyViewMode.PropertyGrid));

        static ActionButtonItemEditor()
        {
            // The default style is keyed to this type, so the theme's template for this editor
            // applies instead of Control's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionButtonItemEditor),
                new FrameworkPropertyMetadata(typeof(ActionButtonItemEditor)));
        }

        /// <inheritdoc />
        public bool MultiSelectionSupport => false;

        /// <inheritdoc />
        public void Load(IPropertyItem propertyItem)
        {
            CurrentItem = propertyItem;
            // This is a strong subscription: the item keeps this editor referenced until Close
            // removes the handler.
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            RefreshPropertyItem();
        }

        /// <inheritdoc />
        public void Close()
        {
            // Calling Close before Load, or calling it twice, does nothing.
            if (CurrentItem == null)
            {
                return;
            }
            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem = null;
            // Refreshing with no item sets ActionItem to null, so the template stops showing the
            // previous action.
            RefreshPropertyItem();
        }

        /// <summary>
        /// Describes the view mode of the editor
        /// <para>
        /// In a <see cref="PropertyViewMode.PropertyGrid"/> view mode, the action button and the label
        /// are placed next to each other. The action button with its full size.
        /// </para>
        /// <para>
        /// In a <see cref="PropertyViewMode.Object"/> view mode, the action button and its label
        /// are placed beneath from each other. The action button is rendered with a smaller height.
        /// </para>
        /// </summary>
        public PropertyViewMode ViewMode
        {
            get => (PropertyViewMode)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }
        /// <summary>
        /// gets the action item associated with the current property item.
        /// </summary>
        public IActionItem ActionItem
        {
            get => (IActionItem)GetValue(ActionItemProperty);
            set => SetValue(ActionItemPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the label mode.
        /// </summary>
        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }

        private IPropertyItem CurrentItem { get; set; }

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            // A new value on a selected object re-reads the action, because the action item is
            // that value.
            RefreshPropertyItem();
        }

        private void RefreshPropertyItem()
        {
            if (CurrentItem == null)
            {
                ActionItem = null;
                return;
            }
            // Only the first selected object is used, so at least one must be present. A value
            // that is not an IActionItem gives null.
            ActionItem = CurrentItem.SelectedObjects[0].Value as IActionItem;
        }
    }
}
