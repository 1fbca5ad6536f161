/*
 * Code-behind for a user control that shows an option with an optional subtitle and a radio-button
 * look. Clicking it toggles the selection of the OptionModel held in its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.Common.ControlsModel.OptionModel;
using BelneVel.Common.Controls;

namespace BelneVel.Technology.Controls
{
    /// <summary>
    /// Interaction logic for OptionButton.xaml
    /// </summary>
    public partial class OptionButton : ReflectableUserControl
    {


        public OptionButton()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty SubTitleProperty =
            DependencyProperty.Register("SubTitle", typeof(string), typeof(OptionButton));

        public static readonly DependencyProperty HasRadioButtonLookProperty =
            DependencyProperty.Register("HasRadioButtonLook", typeof(bool), typeof(OptionButton));

        public string SubTitle
        {
            get { return (string)GetValue(SubTitleProperty); }
            set { SetValue(SubTitleProperty, value); }
        }

        public bool HasRadioButtonLook
        {
            get { return (bool)GetValue(HasRadioButtonLookProperty); }
            set { SetValue(HasRadioButtonLookProperty, value); }
        }


        /// <summary>
        /// True when SubTitle is null or empty, so the label can be hidden.
        /// </summary>
        public bool IsButtonLabelHidden
        {
            get
            {
                return string.IsNullOrEmpty(SubTitle);
            }
        }


        /// <summary>
        /// If a button in the model is clicked all other buttons will be (de)selected according to the model's drop rule.
        /// </summary>
        private void ButtonClicked(object sender, RoutedEventArgs e)
        {
            // The DataContext must be an OptionModel. Any other type makes this cast throw, and a
            // null DataContext makes the next line throw.
            OptionModel model = (OptionModel)DataContext;
            if (model.IsEnabled)
            {
                // Toggles only while the model is enabled. A disabled model ignores the click.
                model.IsSelected = !model.IsSelected;
            }
            // The event is marked handled even when nothing toggled, so the click does not bubble
            // further.
            e.Handled = true;
        }
    }
}
