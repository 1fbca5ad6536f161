/*
 * Defines an Expander subclass with no behaviour of its own. It only tells WPF to look up a style
 * keyed by its own type, so it can be styled apart from a plain Expander.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BelneVel.Controls.Expander
{
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public class TreeViewExpander : System.Windows.Controls.Expander
    {
        static TreeViewExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeViewExpander), new FrameworkPropertyMetadata(typeof(TreeViewExpander)));
        }

        public TreeViewExpander()
        {
            
        }
    }
}
