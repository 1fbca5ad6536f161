// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;
using System.Windows.Controls;

namespace Northwoods.GoXam
{
    /// <summary>The diagram control.</summary>
    public class Diagram : Control
    {
        public static string LicenseKey { get; set; }

        /// <summary>The panel that shows the diagram's parts.</summary>
        public DiagramPanel Panel { get; } = new DiagramPanel();

        /// <summary>Finds a resource by key from the element upwards through its resource dictionaries.</summary>
        public static T FindResource<T>(DependencyObject elt, object key) where T : class
        {
            return (elt as FrameworkElement)?.TryFindResource(key) as T;
        }
    }
}
