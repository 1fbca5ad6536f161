/*
 * Declares a control whose look comes from the default style keyed by its own type, not from a
 * base-class style.
 */
namespace BelneVel.Controls.TreeList
{
    using System.Windows;
    using System.Windows.Controls;

    public class RowExpander : Control
    {
        static RowExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RowExpander), new FrameworkPropertyMetadata(typeof(RowExpander)));
        }
    }
}
