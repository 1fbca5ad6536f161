/*
 * A user control that edits a list of selectable values as a combo box of items that can each be
 * switched on or off. It edits only the first selected object's value. RefreshPropertyItem
 * rebuilds the items from that value and writes a summary to Text. When the drop-down opens, the
 * current items are cloned. When it closes, the selections are compared with that clone, and only
 * a changed selection is written back as a new list of SelectableValue to every selected object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text;

#nullable enable

namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// Interaction logic for MultiSelectComboBoxItemEditor.xaml
    /// </summary>
    public partial class MultiSelectComboBoxItemEditor : UserControl, IPropertyItemEditor
    {
        /// <summary>
        /// The snapshot taken when the drop-down opens; it stays null until the first opening.
        /// </summary>
        private List<SelectableComboBoxItem>? unchangedItems;

        public MultiSelectComboBoxItemEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the first selected object's value is shown, although a changed selection is written
        /// to each of them.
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
            if (CurrentItem is null) {
                return;
            }

            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            // CurrentItem is cleared before the refresh, so the rebuild produces no items and Text
            // becomes empty.
            CurrentItem = null;

            RefreshPropertyItem();
        }
        public string? Text
        {
            get => (string?)GetValue(TextProperty);
            private set => SetValue(TextPropertyKey, value);
        }

        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }

        private IPropertyItem? CurrentItem { get; set; }

        /// <summary>
        /// The first item is selected only so the closed combo box has an item to render; whether
        /// each value is selected lives on the items.
        /// </summary>
        private void RefreshPropertyItem()
        {
            comboBox.Items.Clear();

            foreach (var item in CreateSelectableComboBoxItems()) {
                comboBox.Items.Add(item);
            }
            if(comboBox.Items.Count > 0)
            {
                comboBox.SelectedIndex = 0;
            }
            UpdateText();
        }

        private void UpdateText()
        {
            Text = GetSelectionText();
        }

        /// <summary>
        /// If A and C of A, B and C are selected, the result is "A, C". All selected gives the
        /// all-items resource text. No items, or none selected, gives "".
        /// </summary>
        private string GetSelectionText()
        {
            var selectableItems = GetCurrentComboBoxItems();
            bool hasItems = false;
            var isAllSelected = true;
            var stringBuilder = new StringBuilder();
            foreach (var selectableItem in selectableItems) {
                hasItems = true;
                if (!selectableItem.IsSelected) {
                    isAllSelected = false;
                    continue;
                }

                if (stringBuilder.Length > 0) {
                    stringBuilder.Append(", ");
                }

                stringBuilder.Append(selectableItem.DisplayName);
            }

            if (!hasItems) {
                return string.Empty;
            }

            if (isAllSelected) {
                return Properties.Resources.AllItemsSelected;
            }

            return stringBuilder.ToString();
        }

        private IEnumerable<SelectableComboBoxItem> GetCurrentComboBoxItems()
        {
            return comboBox.Items.Cast<SelectableComboBoxItem>();
        }

        private IEnumerable<SelectableComboBoxItem> CreateSelectableComboBoxItems()
        {
            // Yields nothing when there is no item or when the first object's value isn't a
            // SelectableValue sequence.
            if (CurrentItem?.SelectedObjects[0].Value is not IEnumerable<SelectableValue> values) {
                yield break;
            }

            foreach (var item in values) {
                // UpdateText is handed to each item as a callback. An item that isn't editable is
                // added disabled.
                yield return new SelectableComboBoxItem(item.Value, item.DisplayName, item.IsSelected, UpdateText) { IsEnabled = item.IsEditable };
            }
        }

        /// <summary>
        /// Dispatcher.Invoke runs the rebuild synchronously on the UI thread, because the events
        /// may arrive from elsewhere.
        /// </summary>
        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e) => Dispatcher.Invoke(RefreshPropertyItem);

        private void OnObjectMetadataChanged(object sender, EventArgs e) => Dispatcher.Invoke(RefreshPropertyItem);

        private void OnComboBoxDropDownOpened(object sender, EventArgs e)
        {
            unchangedItems = GetCurrentComboBoxItems().Select(i => i.Clone()).ToList();
        }

        private void OnComboBoxDropDownClosed(object sender, EventArgs e)
        {
            var currentItems = GetCurrentComboBoxItems().ToList();
            // If the drop-down never opened, unchangedItems is null and HasChanged reports a
            // change.
            if (CurrentItem is null || !HasChanged(currentItems, unchangedItems)) {
                return;
            }

            // The same new list instance is assigned to each selected object, carrying IsEnabled
            // back as editability.
            var newValue = currentItems.Select(i => new SelectableValue(i.Value, i.DisplayName, i.IsSelected, i.IsEnabled)).ToList();

            foreach (var item in CurrentItem.SelectedObjects) {
                item.Value = newValue;
            }

            RefreshPropertyItem();

        }

        /// <summary>
        /// Compares by count, then IsSelected index by index; display names and values are not
        /// compared.
        /// </summary>
        private bool HasChanged(List<SelectableComboBoxItem>? currentItems, List<SelectableComboBoxItem>? previousItems)
        {
            if (previousItems is null && currentItems is null) {
                return false;
            }

            if (previousItems is null) {
                return true;
            }

            if (currentItems is null) {
                return true;
            }

            if (currentItems.Count != previousItems.Count) {
                return true;
            }

            for (var i = 0; i < currentItems.Count; i++) {
                if (currentItems[i].IsSelected != previousItems[i].IsSelected) {
                    return true;
                }
            }

            return false;
        }

        private static readonly DependencyPropertyKey TextPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Text), typeof(string), typeof(MultiSelectComboBoxItemEditor), new PropertyMetadata(null));
        public static DependencyProperty TextProperty = TextPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(MultiSelectComboBoxItemEditor), new PropertyMetadata(LabelMode.Default));

        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;
    }
}
