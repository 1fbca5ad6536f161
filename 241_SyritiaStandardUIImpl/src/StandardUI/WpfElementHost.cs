using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Syritia.StandardUI
{
    /// <summary>
    /// Hosts a WPF element that a component hands to the WinForms user interface (editor control, control bar or
    /// status bar panel).
    /// </summary>
    internal static class WpfElementHost
    {
        public static Control Host(object element)
        {
            return new ElementHost { Child = (UIElement)element, Dock = DockStyle.Fill };
        }
    }
}
