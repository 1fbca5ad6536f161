/*
 * A templated control for a column filter whose look comes from a theme style keyed by its own
 * type; IsListFilterControl is a flag, false by default, that the style can switch on.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Controls.FilterDataGrid
{
    public class ColumnFilterControl : Control
    {
        public static readonly DependencyProperty IsListFilterControlProperty =
            DependencyProperty.Register(
                "IsListFilterControl",
                typeof(bool),
                typeof(ColumnFilterControl),
                new PropertyMetadata(false));

        /// <summary>
        /// Initializes static members of the <see cref="ColumnFilterControl"/> class.
        /// </summary>
        static ColumnFilterControl()
        {
            // Without this override the control would look up the style keyed by Control and would
            // show no filter-specific template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColumnFilterControl), new FrameworkPropertyMetadata(typeof(ColumnFilterControl)));
        }

        public bool IsListFilterControl
        {
            get { return (bool) GetValue(IsListFilterControlProperty); }
            set { SetValue(IsListFilterControlProperty, value); }
        }
    }
}
