/*
 * Extends the edit grid cell with two boolean dependency properties, a checked state and a change
 * flag, which bindings can target. Both are registered without metadata, so they read false until
 * set.
 */
using System.Windows;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    public class EditGridCheckBox : EditGridCellControl
    {
        #region Properties

        public static readonly DependencyProperty IsCheckedProperty
            = DependencyProperty.Register(
                "IsChecked",
                typeof(bool),
                typeof(EditGridCheckBox));

        /// <summary>
        /// Independent of IsChecked: nothing in this class sets it when IsChecked changes.
        /// </summary>
        public static readonly DependencyProperty CheckboxChangedProperty
            = DependencyProperty.Register(
                "CheckboxChanged",
                typeof(bool),
                typeof(EditGridCheckBox));

        public bool IsChecked
        {
            get
            {
                return (bool) GetValue(IsCheckedProperty);
            }
            set
            {
                SetValue(IsCheckedProperty, value);
            }
        }

        public bool CheckboxChanged
        {
            get { return (bool)GetValue(CheckboxChangedProperty); }
            set { SetValue(CheckboxChangedProperty, value); }
        }

        #endregion
    }
}
