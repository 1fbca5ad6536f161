// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam
{
    public partial class Part
    {
        /// <summary>Whether the element of a part's template shows the selection adornment around it.</summary>
        public static readonly DependencyProperty SelectionAdornedProperty = DependencyProperty.RegisterAttached(
            "SelectionAdorned", typeof(bool), typeof(Part), new FrameworkPropertyMetadata(false));

        public static bool GetSelectionAdorned(DependencyObject d)
        {
            return (bool)d.GetValue(SelectionAdornedProperty);
        }

        public static void SetSelectionAdorned(DependencyObject d, bool value)
        {
            d.SetValue(SelectionAdornedProperty, value);
        }
    }
}
