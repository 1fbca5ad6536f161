/*
 * Edit grid cell that adds a Mode dependency property of type EditGridTextBoxMode. Mode is
 * registered without metadata, so an unset Mode reads as that enum's zero value.
 */
using System.Windows;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    public class EditGridTextBox : EditGridCellControl
    {
        #region Properties

        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            "Mode",
            typeof(EditGridTextBoxMode),
            typeof(EditGridTextBox));

        public EditGridTextBoxMode Mode
        {
            get { return (EditGridTextBoxMode) GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        #endregion
    }
}
