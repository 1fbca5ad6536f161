/*
 * A button that inverts its own IsExpanded on each click while enabled. Because IsExpanded binds
 * two-way by default, the toggled value is pushed back to a bound source without an explicit Mode.
 * Orientation is only stored, for the template to read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    public class ExpanderDownHeaderButton : ButtonBase
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded",
            typeof(bool), typeof(ExpanderDownHeaderButton), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
            typeof(Orientation), typeof(ExpanderDownHeaderButton), new PropertyMetadata(Orientation.Horizontal));

        static ExpanderDownHeaderButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpanderDownHeaderButton), new FrameworkPropertyMetadata(typeof(ExpanderDownHeaderButton)));
        }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        protected override void OnClick()
        {
            base.OnClick();

            // base.OnClick runs first, so Click handlers and any Command see the state from before
            // the toggle.
            if (IsEnabled)
            {
                IsExpanded = !IsExpanded;
            }
        }
    }
}
