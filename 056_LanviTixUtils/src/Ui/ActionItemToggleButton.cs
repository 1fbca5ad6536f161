/*
 * A templated control derived from Control rather than from a button class, whose only state is
 * the bindable ActionItem object; the static constructor points default style lookup at
 * ActionItemToggleButton.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Utils.Ui
{
    public class ActionItemToggleButton : Control
    {
        public static readonly DependencyProperty ActionItemProperty = DependencyProperty.Register("ActionItem", typeof(object), typeof(ActionItemToggleButton), new PropertyMetadata(null));

        static ActionItemToggleButton() => DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionItemToggleButton), new FrameworkPropertyMetadata(typeof(ActionItemToggleButton)));

        public object ActionItem
        {
            get => GetValue(ActionItemProperty);
            set => SetValue(ActionItemProperty, value);
        }
    }
}
