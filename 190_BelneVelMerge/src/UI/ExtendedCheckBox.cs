using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Merge.UI
{
    /// <summary>
    ///     Extends CheckBox control with an InvertCheckStateOrder property which can specify whether a three-state check
    ///     box will behave like a two-state checkbox during a toggle.
    /// </summary>
    internal class ExtendedCheckBox : CheckBox
    {
        /// <summary>
        ///     The invert check state order property
        /// </summary>
        public static readonly DependencyProperty InvertCheckStateOrderProperty =
            DependencyProperty.Register(
                "InvertCheckStateOrder",
                typeof(bool),
                typeof(ExtendedCheckBox),
                new UIPropertyMetadata(false));

        /// <summary>
        ///     Gets or sets a value indicating whether the check state order of a toggle should be inverted.
        /// </summary>
        /// 
        /// <value>
        ///     <see langword="true" /> if the check state order during a toggle should be inverted; otherwise <see langword="false" />.
        /// </value>
        public bool InvertCheckStateOrder
        {
            get
            {
                return (bool)GetValue(InvertCheckStateOrderProperty);
            }

            set
            {
                SetValue(InvertCheckStateOrderProperty, value);
            }
        }

        /// <summary>
        ///     Called when this instance get toggled.
        /// </summary>
        protected override void OnToggle()
        {
            // The inverted cycle is checked → unchecked → indeterminate (three-state only) →
            // checked. The base ToggleButton cycle runs unchecked → checked → indeterminate →
            // unchecked.
            if (InvertCheckStateOrder)
            {
                if (IsChecked == true)
                {
                    IsChecked = false;
                }
                else if (IsChecked == false)
                {
                    // Without IsThreeState the null state is skipped, so this acts as a plain
                    // two-state toggle.
                    IsChecked = IsThreeState ? (bool?)null : true;
                }
                else
                {
                    // Indeterminate can also be reached by setting IsChecked to null directly.
                    // Toggling from it always goes to checked.
                    IsChecked = true;
                }
            }
            else
            {
                base.OnToggle();
            }
        }
    }
}
