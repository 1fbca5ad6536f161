/*
 * A plain templated control exposing one bindable object, ActionItem, for its style to read; the
 * static constructor makes WPF pick the default style keyed by ActionItemButton.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Utils.Ui
{
    public class ActionItemButton : Control
    {
        public static readonly DependencyProperty ActionItemProperty = DependencyProperty.Register("ActionItem", typeof(object), typeof(ActionItemButton), new PropertyMetadata(null));

        static ActionItemButton() => DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionItemButton), new FrameworkPropertyMetadata(typeof(ActionItemButton)));

        public object ActionItem
        {
            get => GetValue(ActionItemProperty);
            set => SetValue(ActionItemProperty, value);
        }
    }
}
