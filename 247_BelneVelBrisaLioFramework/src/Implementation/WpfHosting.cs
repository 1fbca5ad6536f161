using System.Windows;
using System.Windows.Forms.Integration;

namespace BelneVel.BrisaLioFramework.Implementation
{
    /// <summary>
    /// Hosts a WinForms control that a component hands to the WPF user interface (editor control, control bar or
    /// status bar panel); a WPF element is shown as it is.
    /// </summary>
    internal static class WpfHosting
    {
        public static UIElement Host(object control)
        {
            return control is System.Windows.Forms.Control formsControl ? new WindowsFormsHost { Child = formsControl } : (UIElement)control;
        }
    }
}
