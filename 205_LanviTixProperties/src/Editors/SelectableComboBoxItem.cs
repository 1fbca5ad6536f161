/*
 * One entry of a combo box whose items can each be selected. It holds a value, a display name and
 * a selection flag, and it reports each real change of that flag through a callback given by its
 * owner.
 */
using System;

namespace LanviTix.Properties.Editors
{

    internal class SelectableComboBoxItem : ICloneable
    {
        private readonly Action onSelectionChange;
        private bool isSelected;

        public bool IsEnabled { get; internal set; } = true;

        public SelectableComboBoxItem(object value, string displayName, bool isSelected, Action onSelectionChange)
        {
            Value = value;
            DisplayName = displayName;
            // Runs before the callback field is assigned, so setting the initial state never
            // invokes the callback.
            IsSelected = isSelected;
            this.onSelectionChange = onSelectionChange;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public object Value { get; }
        public string DisplayName { get; }

        public bool IsSelected
        {
            get => isSelected;

            set
            {
                // Setting the current value again does nothing, so the callback fires only on real
                // changes.
                if (isSelected == value)
                {
                    return;
                }
                isSelected = value;
                onSelectionChange?.Invoke();
            }
        }

        /// <summary>
        /// The copy shares the same callback and selection state; IsEnabled is not copied, so the
        /// copy starts enabled.
        /// </summary>
        public SelectableComboBoxItem Clone()
        {
            return new SelectableComboBoxItem(Value, DisplayName, IsSelected, onSelectionChange);
        }
    }
}
