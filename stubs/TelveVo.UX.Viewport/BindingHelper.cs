// Stand-in for the 3D host viewport (part of the host program, not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.UX.Viewport
{
    /// <summary>Binds a dependency property of a part to a property of its manipulator.</summary>
    public static class BindingHelper
    {
        /// <summary>Starts a binding of the target's property; ToSource names the source.</summary>
        public static PropertyBinder BindProperty(this DependencyObject target, DependencyProperty property)
        {
            return new PropertyBinder(target, property);
        }
    }
}
